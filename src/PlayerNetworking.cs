/*
 * Receives the mask-sync RPC without acting on it.
 */
using UnityEngine;

public class PlayerNetworking : MonoBehaviour {

	[PunRPC]
	public void RpcMaskSync(byte mask)
	{
	}
}
