// Stand-in for NGUI, the UI toolkit plug-in (not served by any registry): its widgets keep their
// values and nothing is drawn. A button is clicked by the host sending OnClick to its object.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width;
	public int height;

	public void MakePixelPerfect()
	{
	}

	public void MarkAsChanged()
	{
	}
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public void Refresh()
	{
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained
	}

	public Scaling scalingStyle;
	public int manualHeight;
	public int minimumHeight;
	public int maximumHeight;
}

public static class NGUITools
{
	/// <summary>The first active camera that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera camera in (Camera[])Resources.FindObjectsOfTypeAll(typeof(Camera)))
		{
			if (camera.gameObject.activeInHierarchy && (camera.cullingMask & (1 << layer)) != 0)
			{
				return camera;
			}
		}
		return null;
	}

	public static void MarkParentAsChanged(GameObject go)
	{
	}

	/// <summary>Fits the object's BoxCollider to its widget, keeping the collider's depth.</summary>
	public static void AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		UIWidget widget = go.GetComponent<UIWidget>();
		if (box != null && widget != null)
		{
			box.size = new Vector3(widget.width, widget.height, box.size.z);
		}
	}
}
