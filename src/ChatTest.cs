/*
 * Debug screen that initializes the chat service on Start, then on each GUI pass draws two buttons
 * that join the server or union channel.
 */
using UnityEngine;

public class ChatTest : MonoBehaviour
{
    void Start()
    {
        ChatManager.instance.InitYunva();
    }
    void OnGUI()
    {
        if (GUILayout.Button("To Server Channel"))
        {
            ChatManager.instance.LoginChannel(ChatManager.ChatChannel.ServerChannel);
        }

        if (GUILayout.Button("To Union Channel"))
        {
            ChatManager.instance.LoginChannel(ChatManager.ChatChannel.UnionChannel);
        }
    }
}
