// Stand-in for the Play Games sign-in plug-in's helper component, which JSUseExample messages.
// Sign-in is not rebuilt: asked to connect, it answers at once that the player is connected.
using UnityEngine;

public class CSharpAPIHelper : MonoBehaviour
{
	public void ConnectToPlaySertivce()
	{
		gameObject.SendMessage("PlayerConnectd");
	}
}
