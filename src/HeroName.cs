/*
 * Writes the name of the hero with id heroId into the sibling Text each time the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroName : MonoBehaviour
{
    public string heroId;

    public HeroVM Hero { get; set; }
    private void OnEnable()
    {
        this.Hero = new HeroVM(this.heroId);
        GetComponent<Text>().text = this.Hero.Name;
    }
}
