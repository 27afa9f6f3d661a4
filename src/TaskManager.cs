/*
 * Lazily finds the scene's TaskManager, or creates one on a new GameObject, and caches it in
 * _sInst.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class TaskManager : MonoBehaviour
{
    static private TaskManager _sInst = null;

    static public TaskManager Inst
    {
        get
        {
            // Unity's null check also treats a destroyed instance as null, so a destroyed manager
            // is looked up or created again.
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(TaskManager)) as TaskManager;
            }

            if (_sInst == null)
            {
                GameObject obj = new GameObject("TaskManager");
                _sInst = obj.AddComponent<TaskManager>();
                Debug.Log("Could not locate an TaskManager object. It was Generated Automaticly.");
            }

            return _sInst;
        }
    }
}
