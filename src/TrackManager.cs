/*
 * Lays the track ahead of the player as a chain of pooled blocks. On race start it places one
 * block at the origin and up to two more end to end. On each fixed update while playing and
 * unpaused, once the player is more than 20 units past the end of the oldest block, it places a
 * new block at the front and then releases the oldest. Blocks are requested, placed and released
 * through EventManager, and the track number cycles on each request. A theme-change event picks a
 * random new theme for later blocks, and race end releases every block.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class TrackManager : MonoBehaviour {

	/// <summary>
	/// Doubly linked node. The tail holds the oldest block, behind the player, and the head holds
	/// the newest.
	/// </summary>
	public class BlockNode {
        public Block block;
		public BlockNode next;
		public BlockNode prev;
        
        public BlockNode(Block block) {
            this.block = block;
		}
	}

	public class BlockBranch {
		public List<BlockNode> nodes;
		public BlockNode head;
		public BlockNode tail;
	}
	
	private BlockBranch blockBranch;
	private Vector3 defaultPos = new Vector3 (-1000f, -1000f, -1000f);

	private ThemeId currentTheme;
	private int currentTrack;

	#region Unity Methods
	private void OnEnable() {
		addListeners();
	}
	
	private void OnDisable() {
		removeListeners();
	}
	#endregion

	#region Listeners
	private void addListeners() {
		EventManager.StartRace += startRaceHandler;
		EventManager.EndRace += endRaceHandler;
		EventManager.ChangeTheme += changeThemeHandler;
	}

	private void removeListeners() {
		EventManager.StartRace -= startRaceHandler;
		EventManager.EndRace -= endRaceHandler;
		EventManager.ChangeTheme -= changeThemeHandler;
	}

	private void startRaceHandler (object sender, StartRaceEventArgs e) {
		currentTheme = GameplayData.ThemeIni;
		// Track numbering restarts each race, so the first block requests track 0.
		currentTrack = 0;
		initBlocks();
	}

	private void endRaceHandler (object sender, System.EventArgs e) {
		releaseAll();
	}
	#endregion

	#region Blocks Management
	private void initBlocks() {
		// The two extra blocks are placed only when the first succeeds, because placeHeadBlock
		// reads the head.
		if(placeFirstBlock()) {
			placeHeadBlock();
			placeHeadBlock();
		}
	}

	private void FixedUpdate() {
		if(GameplayData.Playing && !GameplayData.Pause) {
			checkUpdateBlocks();
		}
	}

	private void checkUpdateBlocks() {
        // The oldest block is released only after a new head is placed, so the chain never empties
        // during play.
        if (canPlaceBlock() && placeHeadBlock()) {
			releaseTailBlock();
		}
	}

	private bool placeFirstBlock() {
        // Starts a fresh chain for this race.
        blockBranch = new BlockBranch();

        Block block = onAskForFreeBlock(currentTheme);
        if(block != null) {
            onPlaceBlock(block);
            // The first block sits at the origin, and every later one is positioned from it.
            block.Obj.transform.position = new Vector3(0f, 0f, 0f);
			block.Obj.transform.rotation = Quaternion.identity;

			TrackRandomMaterial trackRandomMaterial = block.Obj.GetComponent<TrackRandomMaterial>();
			if(trackRandomMaterial != null) {
				// The material is picked on each placement, so a reused block can change its look.
				trackRandomMaterial.SetMaterial();
			}

            block.Obj.SetActive(true);

            BlockNode node = new BlockNode(block);
            blockBranch.tail = blockBranch.head = node;

			return true;
		}
		return false;
	}

	private bool placeHeadBlock() {
        Block block = onAskForFreeBlock(currentTheme);
        if(block != null) {
            onPlaceBlock(block);
            // Requires a head, which placeFirstBlock sets.
            Block last = blockBranch.head.block;
            // Butts against the newest block: for length 100, a head at z 0 puts this one at z
            // 100, and the next at 200.
            block.Obj.transform.position = new Vector3(0f, 0f, last.Obj.transform.position.z + last.Length);
            block.Obj.transform.rotation = Quaternion.identity;

			TrackRandomMaterial trackRandomMaterial = block.Obj.GetComponent<TrackRandomMaterial>();
			if(trackRandomMaterial != null) {
				trackRandomMaterial.SetMaterial();
			}

            block.Obj.SetActive(true);

            BlockNode node = new BlockNode(block);
            node.prev = blockBranch.head;
            blockBranch.head.next = node;
            blockBranch.head = node;
			return true;
		}
		return false;
	}

	private bool releaseTailBlock() {
		if(blockBranch.tail != null) {
            Block block = blockBranch.tail.block;
            onReleaseBlock(block);

            // Parks and hides the block after its free flag is released, so the pool can hand it
            // out again.
            block.Obj.transform.position = defaultPos;
            block.Obj.SetActive(false);

			BlockNode node = blockBranch.tail;
			// Once the tail becomes null, canPlaceBlock stays false until the next race start.
			blockBranch.tail = blockBranch.tail.next;
			if(blockBranch.tail != null) {
				blockBranch.tail.prev = null;
			}

			node.next = null;
            node.block = null;
			node = null;
			return true;
		} 
		return false;
	}

	private void releaseAll() {
		// Releases from the tail until no blocks remain.
		while(releaseTailBlock()) { }
	}

	private bool canPlaceBlock() {
        // For example, a tail at z 0 with length 100 and the player at z 121 gives 21 > 20, so a
        // block is placed.
        float checkDistance = 20.0f;
        // True when the player is more than 20 units past the end of the tail piece; false with no
        // piece laid.
        return blockBranch.tail != null && GameplayData.Player.transform.position.z - (blockBranch.tail.block.Obj.transform.position.z +
                blockBranch.tail.block.Length) > checkDistance;
	}
	#endregion

	#region Events onActions
	private Block onAskForFreeBlock(ThemeId theme) {
        AskForFreeBlockEventArgs e = EventManager.OnAskForFreeBlock(theme, currentTrack);
        // Advances after every request, even a failed one, cycling from 0 to MaxTrackId: with
        // MaxTrackId 2 the sequence is 0, 1, 2, 0.
        currentTrack = (currentTrack + 1) % (TrackGenerator.MaxTrackId + 1);

        // Null args or no free block both give null, so the caller skips placing.
        return (e != null) ? e.Obj : null;
	}

	private void onPlaceBlock(Block block) {
		EventManager.OnPlaceBlock(block);
	}

	private void onReleaseBlock(Block block) {
		EventManager.OnReleaseBlock(block);
	}
	#endregion

	#region ChangeTheme
	private void changeThemeHandler (object sender, System.EventArgs e) {
		changeTheme();
	}

	private void changeTheme() {
        // Counts every ThemeId value, None included.
        int total = System.Enum.GetValues(typeof(ThemeId)).Length;

		// With two or fewer ThemeId values, the theme is left unchanged.
		if (total > 2) {
            int count = 0;
            int maxCount = 1000;
            ThemeId theme = ThemeId.None;

            do {
                // An integer from 1 to total-1 is cast to ThemeId and redrawn, up to 1000 times,
                // until it is neither None nor the current theme.
                theme = (ThemeId) Random.Range(1, total);
                count++;
                if(theme != ThemeId.None && theme != currentTheme) {
                    break;
                }

            } while (count < maxCount);

            // Applied only when a suitable draw came within the first 999; otherwise the theme
            // stays.
            if(count < maxCount) {
                currentTheme = theme;
            }
		}
	}
	#endregion
}
