using System;
using System.Collections.Generic;
using System.IO;
using BestHTTP;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// One game for all tests, built through the start, with the server stand-in on 127.0.0.1 answering
/// from a replies folder that the tests write.
/// </summary>
public sealed class GameFixture : IDisposable
{
    public readonly string Replies = Path.Combine(Path.GetTempPath(), "game-replies-" + Guid.NewGuid().ToString("N"));
    public readonly StandInServer Server;

    public GameFixture()
    {
        Directory.CreateDirectory(Replies);
        Server = new StandInServer(Replies);
        GameStart.UseServer(Server);
        GameStart.BuildScene();
    }

    public void Dispose()
    {
        Server.Dispose();
        Directory.Delete(Replies, true);
    }

    /// <summary>
    /// Writes the reply of a route (and module), in the server stand-in's envelope.
    /// </summary>
    public void Reply(string route, int status, string body = null, long? time = null)
    {
        File.WriteAllText(Path.Combine(Replies, route + ".json"), "{\"status\": " + status
            + (body == null ? "" : ", \"body\": " + body) + (time == null ? "" : ", \"time\": " + time) + "}");
    }

    public void ClearReplies()
    {
        foreach (string file in Directory.GetFiles(Replies))
            File.Delete(file);
    }

    public static void RunUntil(Func<bool> done)
    {
        Assert.True(EngineLoop.RunUntil(done, 20f), "timed out");
    }

    /// <summary>
    /// Runs the steps and gives the texts logged meanwhile, only those of the given type when one is named.
    /// </summary>
    public static List<string> Logs(Action steps, LogType? only = null)
    {
        List<string> logs = new List<string>();
        Application.LogCallback keep = (text, stack, type) => { if (only == null || type == only) logs.Add(text); };
        Application.logMessageReceived += keep;
        try
        {
            steps();
        }
        finally
        {
            Application.logMessageReceived -= keep;
        }
        return logs;
    }

    /// <summary>
    /// Runs the steps and gives the exceptions thrown in the frames meanwhile.
    /// </summary>
    public static List<string> Thrown(Action steps)
    {
        return Logs(steps, LogType.Exception);
    }

    /// <summary>
    /// Sends each handler in turn and runs until its reply is handled; gives the exceptions thrown meanwhile.
    /// </summary>
    public static List<string> Thrown(params class_HttpRequestHandler_hx[] handlers)
    {
        return Thrown(() =>
        {
            foreach (class_HttpRequestHandler_hx handler in handlers)
            {
                handler.func_Send_hx();
                RunUntil(() => handler.request.State == HTTPRequestStates.Finished);
            }
        });
    }

    public static void ToState(GameStateEnum state)
    {
        RunUntil(() => !GameStateManager.Inst.newStateIniting);
        GameStateManager.Inst.ToState(state);
        RunUntil(() => GameStateManager.Inst.curGameStateType == state && !GameStateManager.Inst.newStateIniting);
    }

    /// <summary>
    /// Enters a screen the way the game does (VisitVC): through its request when it needs one. Returns
    /// what onRequestDone reported; on success the screen is current when this returns.
    /// </summary>
    public static bool Enter(GameStateEnum state)
    {
        GameState screen = GameStateManager.Inst.FindState(state);
        if (!screen.needRequest)
        {
            ToState(state);
            return true;
        }
        bool? result = null;
        screen.onRequestDone = (ok) =>
        {
            result = ok;
            if (ok)
                GameStateManager.Inst.ToState(state);
        };
        screen.SendRequest();
        RunUntil(() => result != null);
        if (result.Value)
            RunUntil(() => GameStateManager.Inst.curGameStateType == state && !GameStateManager.Inst.newStateIniting);
        return result.Value;
    }

    public const string Servers = "{\"ac\": \"a\", \"pw\": \"p\", \"servers\": {\"3\": {\"id\": 3, \"name\": \"S3\", \"location\": \"here\"}}}";

    /// <summary>
    /// Back to the login screen, then the login button, answered with the given player record.
    /// </summary>
    public void LogIn(string record)
    {
        ClearReplies();
        Reply("loginQuickSdk", 1000, Servers);
        Reply("home_info", 1000, "{\"record\": " + record + "}");
        ToState(GameStateEnum.Login);
        CommonObjects.Inst.loginVC.Component.OnClick_Login();
        RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.Home);
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
