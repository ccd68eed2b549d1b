/*
 * Scene singleton that supplies player avatars. Instance points at the enabled copy and is cleared
 * on disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkUtility : MonoBehaviour
{

	public delegate void SpriteDelegate(Sprite sprite);

	public Sprite imagePlaceholder;

	private Dictionary<PhotonPlayer, Sprite> imageCache = new Dictionary<PhotonPlayer, Sprite>();

	public static NetworkUtility Instance { get; private set; }

	void OnEnable() {
		Instance = this;
	}

	void OnDisable() {
		Instance = null;
	}

	public void GetAvatar(PhotonPlayerHolder player, SpriteDelegate onImageLoaded) {
		// Invokes the callback synchronously with the placeholder sprite.
		onImageLoaded(imagePlaceholder);
	}
	
}
