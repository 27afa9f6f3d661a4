/*
 * Keeps one GameState per enum value, taken from child objects, and switches between them one
 * frame late. ToState and ReturnToPrevState only record a pending target, and Update applies it
 * through DoChangeState. While a switch is in progress, newStateIniting blocks further requests
 * until the new state's StartState clears it. A stack of previous state types supports going back:
 * forward moves push onto it, and going back pops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using XLua;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameStateManager : MonoBehaviour
{
    [HideInInspector]
    public GameState curGameState;
    public GameStateEnum curGameStateType = GameStateEnum.GSInvalid;
    [HideInInspector]
    public bool newStateIniting = false;

    private bool returnToPrevState = false;
    /// <summary>
    /// The pending target; GSInvalid means there is nothing to do. Only the last request made
    /// before Update is applied.
    /// </summary>
    private GameStateEnum nextState = GameStateEnum.GSInvalid;
    
    private Dictionary<GameStateEnum, GameState> states = new Dictionary<GameStateEnum, GameState>();
    private Stack<GameStateEnum> stateStack = new Stack<GameStateEnum>();
    
    public static GameStateManager Inst
    {
        get
        {
            // Looks for an existing manager in the scene first, and creates a new GameObject only
            // when none is found.
            if (_sInst == null)
                _sInst = FindObjectOfType(typeof(GameStateManager)) as GameStateManager;
            
            if (_sInst == null)
            {
                GameObject go = new GameObject("GameStateManager");
                _sInst = go.AddComponent<GameStateManager>();
                Debug.Log("Could not locate an GameStateManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }
    void AddState(GameStateEnum state)
    {
        // The child must be named exactly as the enum value's ToString; for example, a value
        // CreatePlayer needs a child named CreatePlayer. Children without a GameState are skipped.
        Transform child = transform.Find(state.ToString());
        if (child != null)
        {
            GameState gs = child.GetComponent<GameState>();
            if (gs != null)
            {
                states.Add(state, gs);
            }
        }
    }
    void Awake(){
		State.Init();
		StartGame();
	}
    public void StartGame()
    {
		// Runs once from Awake; a second call would repeat Dictionary.Add with existing keys and
		// throw ArgumentException.
		GameStateEnum[] gses = System.Enum.GetValues(typeof(GameStateEnum)) as GameStateEnum[];
		for(int i = 0; i < gses.Length; i++){
			if(gses[i] != GameStateEnum.GSInvalid){
				AddState(gses[i]);
			}
		}
        DeactiveAllStates();
    }
    public GameState FindState(GameStateEnum stateType)
    {
        if (states.ContainsKey(stateType))
        {
            return states[stateType];
        }
        return null;
    }
    void DeactiveAllStates()
    {
        foreach (KeyValuePair<GameStateEnum, GameState> gs in states)
        {
            if (gs.Value != null)
            {
                gs.Value.gameObject.SetActive(false);
            }
        }
    }
    void _ToState(GameState newGS)
    {
        if (curGameState != null)
        {
            // QuitState runs before the old object is deactivated, and activating the new one
            // triggers its OnEnable and so its StartState.
            curGameState.QuitState();
            curGameState.gameObject.SetActive(false);
        }
		newGS.gameObject.SetActive(true);
		curGameState = newGS;
    }
    public void ToState(GameStateEnum state)
    {
        if (newStateIniting)
        {
            Debug.Log("try break init");
            return;
        }
        if (states.ContainsKey(state) && states[state] != null)
        {
            nextState = state;
            returnToPrevState = false;
        }
    }
    public GameStateEnum GetPrevStateType()
    {
        // Stack.Peek throws InvalidOperationException when no state has been pushed yet.
        return stateStack.Peek();
    }
    public void ReturnToPrevState()
    {
        if (newStateIniting)
        {
            Debug.Log("try break init");
            return;
        }
        
        // Nothing to go back to when no previous screen was pushed.
        if (stateStack.Count == 0)
        {
            return;
        }
        // This only peeks; the pop happens in DoChangeState once the switch is applied.
        GameStateEnum prevState = stateStack.Peek();
        if(states.ContainsKey(prevState) && states[prevState] != null)
        {
            nextState = prevState;
            returnToPrevState = true;
        }
    }
    void DoChangeState()
    {
        if (nextState != GameStateEnum.GSInvalid)
        {
            newStateIniting = true;
            _ToState(states[nextState]);

            GameStateEnum prevState = curGameStateType;
			curGameStateType = nextState;
			
			if(MonoSingleton<TutorialMgr>.instance.doTutorial)
			{
				MonoSingleton<TutorialMgr>.instance.TryRunCurrentItem();
			}

            // Example: moving from state A to state B pushes A, and returning from B pops A.
            // Moving into or out of CreatePlayer, to the same state, or from GSInvalid pushes
            // nothing.
            if (returnToPrevState && stateStack.Count > 0)
            {
                stateStack.Pop();
                Debug.Log("Pop");
            }
            else
            {
                if (prevState != GameStateEnum.GSInvalid && prevState != nextState&& prevState != GameStateEnum.CreatePlayer && nextState != GameStateEnum.CreatePlayer)
                {
                    stateStack.Push(prevState);
                    Debug.Log(string.Format("Push {0}", prevState.ToString()));
                }
            }

            // Clearing the target makes later Update calls do nothing until a new request arrives.
            nextState = GameStateEnum.GSInvalid;
        }
    }
    void Update()
    {
        DoChangeState();
    }

    private static GameStateManager _sInst = null;
}
