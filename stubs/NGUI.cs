// Replacement of the NGUI library's parts that the scripts use: labels, textures, buttons, a grid
// that lays its children out in a column, tweeners as flags, and NGUITools. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	const float cellHeight = 100f;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		var i = 0;
		foreach (Transform child in transform) child.localPosition = new Vector3(0, -cellHeight * i++, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	// Nothing scrolls here, so there is no position to reset.
	public void ResetPosition() { }
}

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style;
}

public class TweenPosition : UITweener { }

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
		go.name = prefab.name;
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(0, 0, 0);
		return go;
	}

	// No sound is played here; the clip is logged.
	public static void PlaySound(AudioClip clip, float volume, float pitch) { Debug.Log("PlaySound " + clip.name); }
}
