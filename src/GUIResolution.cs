/*
 * Picks a configured device profile for the current screen and uses it to scale NGUI roots and
 * swap widget textures. Awake publishes the instance and runs the match. It first looks for an
 * exact width and height match, optionally also with the dimensions swapped, then falls back to
 * the closest aspect ratio. RefreshPanel sets every UIRoot to a constrained fixed height derived
 * from the chosen profile, then tells each GUITextureResolution under the given object to re-pick
 * its texture. The chosen index is kept in a private field read by GetDevice and FixRoot, so
 * GetResolution has to run before either.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIResolution : MonoBehaviour {
    [System.Serializable]
    public class Device {
        public string name;

        public int width;
        public int height;
        /// <summary>
        /// Multiplier applied to the device height to get the UI root's manual height.
        /// </summary>
        public float pixelSize = 1f;
    }
    
    public Device[] deviceList;
    /// <summary>
    /// Index into deviceList of the chosen profile, or -1 while none has been chosen.
    /// </summary>
    private int device;
    public bool useForBothLandscapePortrait = false;
    
    public static GUIResolution instance;
    
    void Awake() {
        instance = this;
        GetResolution();
    }
       

    public void GetResolution()
    {
        // Reset so that each call makes a fresh match.
        this.device =-1;        
        
        // Screen aspect, about 1.775 for 1136x640; only the fallback uses it.
        float aspect = (float)Screen.width/(float)Screen.height;        
        
        for (int i=0; i<deviceList.Length; i++) {
            Device device = deviceList[i];

            if(this.useForBothLandscapePortrait == true)
            {
                // With the flag set, a profile also matches when the screen is the same size
                // rotated, so a 768x1024 profile matches a 1024x768 screen.
                if (device.width == Screen.width && device.height == Screen.height || device.width == Screen.height && device.height == Screen.width)
                {
                    this.device = i;
                    break;
                }
            }
            else
            {
                if (device.width == Screen.width && device.height == Screen.height)
                {
                    this.device = i;
                    break;
                }
            }   
        }
        
        // No exact match, so the profile whose aspect ratio is closest to the screen's is used
        // instead.
        if (device == -1) {
            int bestDevice = -1;
            float bestAspectDiff = 0f;

            for (int i=0; i<deviceList.Length; i++) {
                Device device = deviceList[i];
                float deviceAspect = (float)device.width/(float)device.height;

                checkAspect(aspect, deviceAspect, i, ref bestAspectDiff, ref bestDevice);
                // Also scores the rotated aspect, so a portrait profile can win for a landscape
                // screen.
                if(this.useForBothLandscapePortrait == true)
                {
                    deviceAspect = (float)device.height/(float)device.width;
                    checkAspect(aspect, deviceAspect, i, ref bestAspectDiff, ref bestDevice);
                }
            }
            // Stays -1 only when deviceList is empty, since the first candidate always sets
            // bestDevice.
            device = bestDevice;
        }        

    }

    /// <summary>
    /// Keeps the running best. The first candidate always wins, and later ones win only when
    /// strictly closer, so ties go to the earlier index or to the unrotated check of the same
    /// profile.
    /// </summary>
    private void checkAspect(float aspect, float deviceAspect, int i, ref float bestAspectDiff, ref int bestDevice)
    {
        float aspectDiff = Mathf.Abs(aspect - deviceAspect);
        if (bestDevice == -1)
        {
            bestAspectDiff = aspectDiff;
            bestDevice = i;
        }
        else if (aspectDiff < bestAspectDiff)
        {
            bestAspectDiff = aspectDiff;
            bestDevice = i;
        }
    }
    
    public Device GetDevice()
    {
        // Needs GetResolution to have picked a profile, because index -1 is out of range.
        return deviceList [device];
    }

    /**
    * Refresh the textures of the specified game object's children...
    */
    public void RefreshPanel(GameObject go)
    {
        // Rescales the UI roots before the textures are re-picked.
        this.FixRoot();

        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        if (widgets != null)
        {
            foreach (UIWidget widget in widgets)
            {
                // Only widgets carrying a GUITextureResolution are touched; all others keep their
                // textures.
                GUITextureResolution res = widget.GetComponent<GUITextureResolution>();

                if (res != null)
                {
                    res.Refresh();
                }
            }
        }
    }

    /**
    * Fix the root element
    */
    private void FixRoot()
    {
        // For example, a 2048x1536 profile with pixelSize 0.5 gives a manual height of 768.
        int deviceWidth = this.deviceList[device].width;
        int deviceHeight = this.deviceList[device].height;
        int manualHeight = (int)((float)deviceHeight*deviceList[device].pixelSize);

        if(this.useForBothLandscapePortrait == true)
        {

            // For example, with a 1024x768 profile (aspect 1.333) and a 768x1024 screen (0.75),
            // 1/1.333 is 0.75 and is closer, so the width becomes the height.
            float aspect = (float)Screen.width/(float)Screen.height;
            float deviceAspect = (float)this.deviceList[device].width / (float)this.deviceList[device].height;

            float difference = Mathf.Abs(aspect - deviceAspect);

            // The screen is closer to the swapped orientation than to the listed one, so the device
            // width is used as the height instead.
            if (Mathf.Abs(aspect - 1f / deviceAspect) < difference)
            {
                manualHeight = (int)((float)deviceWidth*deviceList[device].pixelSize);
            }
        }

        // FindObjectsOfTypeAll also returns inactive roots, not only the active ones in the scene.
        UIRoot[] uiRoots = Resources.FindObjectsOfTypeAll(typeof(UIRoot)) as UIRoot[];
        if(uiRoots == null || uiRoots.Length == 0)
        {
            Debug.LogWarning("retinaPro; Could not find the UIRoot. Please add a UIRoot to your scene. The manual height will be set to :" + manualHeight);
            return;
        }

        foreach(UIRoot root in uiRoots)
        {
            // Min, max and manual heights are all pinned to one value, so the root scales to
            // exactly that virtual height.
            root.scalingStyle = UIRoot.Scaling.Constrained;
            root.manualHeight = manualHeight;
            root.minimumHeight = manualHeight;
            root.maximumHeight = manualHeight;
        }
    }

    /// <summary>
    /// Marks the object, its widgets and any panel as changed so NGUI rebuilds them. Each widget is
    /// snapped to pixel-perfect size, and the CreatePanel message is broadcast both before and
    /// after that widget pass.
    /// </summary>
    private void RefreshVisible(GameObject go)
    {
        if (go == null)
            return;
            
        UIPanel panel = go.GetComponent<UIPanel>();

        if (panel != null)
        {
            NGUITools.MarkParentAsChanged(go);
            go.BroadcastMessage("CreatePanel", SendMessageOptions.DontRequireReceiver);
        }

        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.MakePixelPerfect();
            widget.MarkAsChanged();
        }
        // GetComponentsInChildren includes the object itself, so its own widget is processed
        // twice.
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        if (widgets != null)
        {
            foreach (UIWidget w in widgets)
            {
                w.MakePixelPerfect();
                w.MarkAsChanged();
            }
        }

        if (panel != null)
        {
            panel.Refresh();
            go.BroadcastMessage("CreatePanel", SendMessageOptions.DontRequireReceiver);
            NGUITools.MarkParentAsChanged(go);
        }
    }

    
    /// <summary>
    /// Coroutine that spaces the refreshes across end-of-frame waits and fixes colliders after the
    /// first refresh, with two more refreshes following it.
    /// </summary>
    IEnumerator refreshColliders(GameObject go)
    {
        yield return new WaitForEndOfFrame();
        this.RefreshVisible(go);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        this.FixColliders(go);
        this.RefreshVisible(go);
        yield return new WaitForEndOfFrame();
        this.RefreshVisible(go);
        yield return null;
    }
    
    /// <summary>
    /// Resizes each box collider on the object and its children to fit its widget through NGUI,
    /// then has any panel here recreate and refresh.
    /// </summary>
    private void FixColliders(GameObject go)
    {
        if (go == null)
            return;

        UIPanel panel = go.GetComponent<UIPanel>();

        BoxCollider collider = go.GetComponent<BoxCollider>();

        if (collider != null)
        {
            NGUITools.AddWidgetCollider(collider.gameObject);
        }
        BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>();
        if (colliders != null)
        {
            foreach (BoxCollider c in colliders)
            {
                NGUITools.AddWidgetCollider(c.gameObject);
            }
        }

        if (panel != null)
        {
            go.BroadcastMessage("CreatePanel", SendMessageOptions.DontRequireReceiver);
            panel.Refresh();
        }
    }
}
