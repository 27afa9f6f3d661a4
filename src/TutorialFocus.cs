/*
 * Declares an empty singleton component; its behaviour comes from MonoSingleton.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class TutorialFocus : MonoSingleton<TutorialFocus>
{

}
