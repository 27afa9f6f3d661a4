/*
 * An empty component; the root view holds one as its rank panel.
 */
using UnityEngine;


public class XGSRRankVC : MonoBehaviour
{

}
