/*
 * Holds the pool of blocks for one theme and hands out free ones. It either scans from a random
 * index and wraps around, or returns the first free block with a given track id.
 */
using UnityEngine;
using System.Collections.Generic;

public class Theme {
	
	private List<Block> blocks;

	public Theme () {
		blocks = new List<Block>();
	}

	public int Size { get { return (blocks != null) ? blocks.Count : 0; } }

	public Block GetBlock(int index) {
		return (index >= 0 && index < Size) ? blocks[index] : null;
	}

	public Block GetFreeBlock() {
		// A random start spreads the picks across the pool, and scanning to the end then wrapping
		// checks each block once. An empty list gives start 0 and returns null.
		int start = Random.Range(0, blocks.Count);

		for (int i = start; i < blocks.Count; i++) {
			if(blocks[i].Free){
				return blocks[i];
			}
		}

		for (int i = 0; i < start; i++) {
			if(blocks[i].Free) {
				return blocks[i];
			}
		}

		return null;
	}

	public Block GetFreeBlock(int trackID) {
		for (int i = 0; i < blocks.Count; i++) {
			if(blocks[i].TrackID == trackID && blocks[i].Free){
				return blocks[i];
			}
		}

		return null;
	}

	public void AddBlock(GameObject obj, ThemeId themeID, int trackID, float length) {
		blocks.Add(new Block(obj, themeID, trackID, length));
	}

	/// <summary>
	/// Skips a block whose id is already present, so the same block is never pooled twice.
	/// </summary>
	private void addBlock(Block block) {
		for (int i = 0; i < blocks.Count; i++) {
			if(blocks[i].Id == block.Id) return;
		}

		blocks.Add(block);
	}
}
