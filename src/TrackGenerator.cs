/*
 * Builds and serves the pools of track pieces for each theme. On Awake it instantiates each
 * configured prefab the given number of times, hidden and parked far off, into a Theme keyed by
 * theme id, and records the highest track id seen. While enabled it answers free-block requests
 * through EventManager. In loop mode it returns a free block of the requested track, otherwise any
 * free block, and it grows the pool by one instance when none is free. Place and release events
 * only flip the block's free flag.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class TrackGenerator : MonoBehaviour {
	[System.Serializable]
	public class ThemeData {
		[System.Serializable]
		public class PrefabData {
			public GameObject prefab;
			public int trackID;
			public int amount;
			public float length = 100;
		}

		public ThemeId themeID;
		public List<PrefabData> prefabs;

		/// <summary>
		/// Sum of the instance counts over the theme's prefabs, so amounts 3 and 2 give 5.
		/// </summary>
		public int TotalAmount {
			get {
				int totalAmount = 0;
				for (int i = 0; i < prefabs.Count; i++) {
					totalAmount += prefabs[i].amount;
				}
				return totalAmount;
			}
		}
	}

	public List<ThemeData> themeList;
	/// <summary>
	/// Static and only ever raised. TrackManager cycles track numbers modulo this value plus one.
	/// </summary>
	public static int MaxTrackId;

	private Dictionary<ThemeId, Theme> themesById;
	/// <summary>
	/// Far-off parking spot for unused blocks.
	/// </summary>
	private Vector3 defaultPos = new Vector3 (-1000f, -1000f, -1000f);

	private void Awake() {
		initializeThemes();
	}

	private void OnEnable() {
		addListeners();
	}

	private void OnDisable() {
		removeListeners();
	}

	private void addListeners() {
		EventManager.AskForFreeBlock += askForFreeBlockHandler;
		EventManager.PlaceBlock += placeBlockHandler;
		EventManager.ReleaseBlock += releaseBlockHandler;
	}

	private void removeListeners() {
		EventManager.AskForFreeBlock -= askForFreeBlockHandler;
		EventManager.PlaceBlock -= placeBlockHandler;
		EventManager.ReleaseBlock -= releaseBlockHandler;
	}

	private void initializeThemes() {
		themesById = new Dictionary<ThemeId, Theme>();
		for (int i = 0; i < themeList.Count; i++) {
			ThemeData themeData = themeList[i];
			Theme theme = createTheme(themeData.prefabs,
			                          themeData.themeID);
			// Themes without prefab entries yield null and get no dictionary entry. A duplicate
			// theme id in themeList makes Add throw.
			if(theme != null) {
				themesById.Add(themeData.themeID, theme);
			}
		}
	}

	private Theme createTheme(List<ThemeData.PrefabData> prefabs, ThemeId themeID) {
        Theme theme = null;
		if(prefabs != null && prefabs.Count > 0) {
			theme = new Theme();
            for (int i = 0; i < prefabs.Count; i++) {
                // Entries without a prefab are skipped, so a theme can exist with no blocks.
                if(prefabs[i].prefab != null) {
                    fillTheme(theme, prefabs[i].prefab, prefabs[i].trackID, prefabs[i].amount, themeID, prefabs[i].length);
				}
			}
		}
		return theme;
	}

	private void fillTheme(Theme theme, GameObject prefab, int trackID, int amount, ThemeId themeID, float length) {
		if (MaxTrackId < trackID) MaxTrackId = trackID;

		for (int i = 0; i < amount; i++) {
			GameObject newBlock = Instantiate(prefab, defaultPos, Quaternion.identity) as GameObject;
			// With two blocks already pooled, the name is the theme name, then "[2]_", then the
			// prefab name.
			newBlock.name = themeID.ToString() + "["+theme.Size + "]_" + prefab.gameObject.name;
			newBlock.SetActive(false);

			theme.AddBlock(newBlock, themeID, trackID, length);
		}
	}
	
	private Block getFreeBlock(ThemeId themeID, int trackID) {
		Theme theme = null;
		if (themesById.TryGetValue(themeID, out theme)) {
			Block block = null;
            // Loop mode requires the exact track id; other modes ignore it and take any free
            // block.
            block = CoreConfig.Instance.gameModules == GameModules.Loop ? theme.GetFreeBlock(trackID) : theme.GetFreeBlock();

            if (block == null) {
                // The pool is exhausted, so it grows by one instance of the prefab for this track
                // id.
                block = increaseTheme(themeID, theme, trackID);
			}

			return block;	
		}
		
		// Theme ids without a pool yield null.
		return null;
	}

	private Block increaseTheme(ThemeId themeID, Theme theme, int trackID) {
        // Only the first prefab entry with this track id is used, even outside loop mode.
        ThemeData.PrefabData prefabData = getPrefab(themeID, trackID);
		if(prefabData != null && prefabData.prefab != null) {
            fillTheme(theme, prefabData.prefab, trackID, 1, themeID, prefabData.length);
			// AddBlock appends, so the new block is the last one.
			return theme.GetBlock(theme.Size - 1);
		}
		return null;
	}

    /// <summary>
    /// Picks a random prefab entry of the theme, or null for an unknown theme.
    /// </summary>
    private ThemeData.PrefabData getPrefab(ThemeId themeID) {
		for (int i = 0; i < themeList.Count; i++) {
			ThemeData themeData = themeList[i];
			if(themeData.themeID == themeID) {
				int index = Random.Range(0, themeData.prefabs.Count);
				return themeData.prefabs[index];
			}
		}
		return null;
	}

    private ThemeData.PrefabData getPrefab(ThemeId themeID, int trackID) {
		for (int i = 0; i < themeList.Count; i++) {
			ThemeData themeData = themeList[i];
			if(themeData.themeID == themeID) {
                for (int j = 0; j < themeData.prefabs.Count; j++) {
                    if (themeData.prefabs[j].trackID == trackID) {
						return themeData.prefabs[j];
					}
				}
			}
		}
		return null;
	}

	private void askForFreeBlockHandler (object sender, AskForFreeBlockEventArgs e) {
		// The result goes back to the caller through the event args.
		e.Obj = getFreeBlock(e.ThemeID, e.TrackID);
	}

	private void placeBlockHandler (object sender, PlaceBlockEventArgs e) {
        e.Block.UseBlock();
	}

	private void releaseBlockHandler (object sender, ReleaseBlockEventArgs e) {
        e.Block.ReleaseBlock();
	}
}
