// The start: stands in for Unity's player loading the start scene and running its frames. The scene
// itself is not written; this builds the objects it holds and hands over to the game's own code.
using System;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;

public static class GameStart
{
    /// <summary>
    /// The objects of the start scene: GameStateManager with one inactive child per GameStateEnum
    /// value, named like it and carrying its GS class; CommonObjects with uiroot (and its raycaster) and stageroot; the main
    /// camera with an AudioSource; the GameManager; the UISoundHelper with its audio sources. The game's own
    /// code chooses the first screen.
    /// </summary>
    public static void BuildScene()
    {
        // Built inactive and switched on at the end, so every Awake sees the whole scene, as after a
        // scene load.
        GameObject camera = NewInactive("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();

        GameObject states = NewInactive("GameStateManager");
        foreach (GameStateEnum state in Enum.GetValues(typeof(GameStateEnum)))
        {
            if (state == GameStateEnum.GSInvalid)
                continue;
            GameObject child = NewInactive(state.ToString());
            child.transform.SetParent(states.transform);
            child.AddComponent(StateClass(state));
        }
        states.AddComponent<GameStateManager>();

        GameObject common = NewInactive("CommonObjects");
        CommonObjects commonObjects = common.AddComponent<CommonObjects>();
        commonObjects.uiroot = NewInactive("UIRoot");
        // The UI root's raycaster, which the tutorial's click mask switches (TutorialMgr.SetUIRootRaycasterMask).
        commonObjects.uiroot.AddComponent<MyGraphicRaycaster>();
        commonObjects.stageroot = NewInactive("StageRoot");

        GameObject manager = NewInactive("GameManager");
        manager.AddComponent<GameManager>();

        // The UI sound player that screens reach through UISoundHelper.Inst, with its audio sources.
        GameObject sound = NewInactive("UISoundHelper");
        UISoundHelper soundHelper = sound.AddComponent<UISoundHelper>();
        soundHelper.seAudioSource = sound.AddComponent<AudioSource>();
        soundHelper.bgmAudioSource = sound.AddComponent<AudioSource>();
        soundHelper.defaultSEAudioSource = sound.AddComponent<AudioSource>();

        camera.SetActive(true);
        states.SetActive(true);
        common.SetActive(true);
        manager.SetActive(true);
        sound.SetActive(true);
    }

    /// <summary>
    /// GS classes are named after their state (XGSR as GSXgsr), except Heroes, whose class is GSHerores.
    /// </summary>
    static Type StateClass(GameStateEnum state)
    {
        if (state == GameStateEnum.Heroes)
            return typeof(GSHerores);
        foreach (Type type in typeof(GameState).Assembly.GetTypes())
        {
            if (type.IsSubclassOf(typeof(GameState)) && string.Equals(type.Name, "GS" + state, StringComparison.OrdinalIgnoreCase))
                return type;
        }
        throw new InvalidOperationException("No GS class for the state " + state);
    }

    static GameObject NewInactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Points every server address of the game's setting at the stand-in server.
    /// </summary>
    public static void UseServer(StandInServer server)
    {
        foreach (ServerType type in Enum.GetValues(typeof(ServerType)))
            NetConfigManager.Inst.serverAddress[type] = server.BaseAddress;
    }

    /// <summary>
    /// Runs the server stand-in on 127.0.0.1 with the replies folder that ships with it (or the one
    /// given), builds the scene and runs frames until the program is stopped.
    /// </summary>
    public static void Main(string[] args)
    {
        string replies = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "replies");
        using (StandInServer server = new StandInServer(replies))
        {
            UseServer(server);
            Debug.Log(string.Format("Server stand-in at {0}, replies from {1}", server.BaseAddress, replies));
            BuildScene();
            while (true)
            {
                EngineLoop.Step();
                Thread.Sleep(33);
            }
        }
    }
}
