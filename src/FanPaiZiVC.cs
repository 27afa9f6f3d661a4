/*
 * Plays the card flip. Show swaps the placeholder under cardParent for a copy of a list card that
 * shares its view-model context, so it shows the same companion, and an animation event calls
 * AnimEnd to hide the panel.
 */
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;

[Hotfix(HotfixFlag.Stateless)]
public class FanPaiZiVC : M4uContextMonoBehaviour {
    public Transform cardParent;

    public void Show(GameObject card)
    {
        GameObject.Destroy (cardParent.GetChild (0).gameObject);
        GameObject newCard = GameObject.Instantiate<GameObject>(card, cardParent);
        M4uContextRoot sourceMCR = card.GetComponent<M4uContextRoot>();
        M4uContextRoot newMCR = newCard.GetComponent<M4uContextRoot>();
        UnityEngine.UI.Button newBtn = newCard.GetComponent<UnityEngine.UI.Button>();
        newMCR.Context = sourceMCR.Context;
        newCard.transform.position = card.transform.position;
        newBtn.enabled = false;
    }

    //动画事件
    public void AnimEnd()
    {
        gameObject.SetActive (false);
    }
}
