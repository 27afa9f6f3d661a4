// Stand-in for the channel login/pay SDK behind SDkManager: a local user logs in; paying always answers unpaid.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ChannelSdk
{
    public sealed class RoleInfo
    {
        public string RoleId;
        public string RoleName;
        public int Level;
        public string ServerId;
    }

    /// <summary>Answer to Pay: no store is reachable here, so every payment is unpaid (-1). Only a test's own code changes it.</summary>
    public static Func<string, int> PayAnswer = productId => -1;

    public static string Token { get; private set; }
    public static string Uid { get; private set; }
    public static RoleInfo Role { get; private set; }

    private static Answerer answerer;

    /// <summary>Answers on a later frame with (true, token, uid): uid stays the same for this machine and user, token is new each time.</summary>
    public static void Login(Action<bool, string, string> onLogin)
    {
        Later(() =>
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            Uid = Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            Token = Guid.NewGuid().ToString("N");
            onLogin(true, Token, Uid);
        });
    }

    /// <summary>Answers on a later frame with PayAnswer(productId). The caller may pass no callback.</summary>
    public static void Pay(string productId, Action<int> onPay)
    {
        Later(() =>
        {
            int code = PayAnswer(productId);
            Debug.Log("ChannelSdk.Pay " + productId + " -> " + code);
            if (onPay != null)
                onPay(code);
        });
    }

    public static void UpdateRole(string roleId, string roleName, int level, string serverId)
    {
        Role = new RoleInfo { RoleId = roleId, RoleName = roleName, Level = level, ServerId = serverId };
    }

    private static void Later(Action answer)
    {
        if (answerer == null)
            answerer = new GameObject("ChannelSdk").AddComponent<Answerer>();
        answerer.StartCoroutine(NextFrame(answer));
    }

    private static IEnumerator NextFrame(Action answer)
    {
        yield return null;
        answer();
    }

    // Hidden behaviour that runs the SDK's answers as coroutines.
    private sealed class Answerer : MonoBehaviour
    {
    }
}
