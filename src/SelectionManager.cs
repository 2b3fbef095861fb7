/*
 * Runs an off-race selection scene: a strip of scenery blocks scrolls and loops along z, each
 * player's selection model eases back and forth near its start position, and the skybox turns.
 * Start picks the land or air scenery, builds one motion record per configured player, resets
 * positions and focuses player 0. FixedUpdate only advances anything while GameplayData.Offgame is
 * true. Event handlers move the focus left or right, lock it on click-to-play, hide the models
 * when a race starts and restore everything when it ends. Index n means the same player in
 * playersMoves and CoreConfig.Instance.players.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SelectionManager : MonoBehaviour
{
    public GameObject selectionScenaryLand;
    public List<GameObject> selectionBlocksLand;
    public GameObject selectionScenaryAir;
    public List<GameObject> selectionBlocksAir;
    private List<GameObject> selectionBlocks;
    private List<PlayerMoves> playersMoves;
    /// <summary>
    /// Index of the focused player; focusedTime records when it was focused, for the 0.5 s delay in
    /// wantsToMove.
    /// </summary>
    private int focusedPlayer;
    private float focusedTime;
    /// <summary>
    /// Z bounds of the looping block strip, set in initBlocks.
    /// </summary>
    private float blockMinZ;
    private float blockMaxZ;

    private bool selectedToPlay;

    public float blocksSpeed = 20;
    public float skyboxRotationStep = -0.02f;

    private float blockLength = 100;
    private float blockLowDist = -0.05f;
    private float skyboxRotation;

    /// <summary>
    /// Per-player motion: the model is lerped toward targetPos while speed ramps toward
    /// targetSpeed.
    /// </summary>
    private class PlayerMoves
    {
        public bool isMoving, isMovingForward;
        public Vector3 targetPos;
        public float targetSpeed, speed;

        public PlayerMoves() {
            Reset();
        }

        public void Reset() {
            isMoving = false;
            isMovingForward = true;
            targetPos = Vector3.zero;
            targetSpeed = 0;
            speed = 0;
        }
    }

    /// <summary>
    /// Order matters: reset needs selectionBlocks and blockMinZ from initBlocks and the records
    /// from initPlayers, and focusOnPlayer checks playersMoves.Count.
    /// </summary>
    private void Start() {
        initBlocks();
        initPlayers();
        reset();
        focusOnPlayer(0);
    }

    private void FixedUpdate() {
        if (GameplayData.Offgame) {
            updateBlocks();
            updatePlayers();
            updateCubemap();
        }
    }

    private void OnEnable() {
        addListeners();
    }

    private void OnDisable() {
        removeListeners();
    }

    /// <summary>
    /// Unsubscribing with new delegates still works because delegate equality compares the target
    /// and the method.
    /// </summary>
    private void addListeners() {
        EventManager.StartRace += new EventHandler<StartRaceEventArgs>(startRaceHandler);
        EventManager.EndRace += new EventHandler<EventArgs>(endRunningHandler);
        EventManager.SelectionInputKey += new EventHandler<SelectionInputKeyEventArgs>(selectionInputKeyHandler);
        EventManager.ClickToPlay += new EventHandler<EventArgs>(clickToPlayHandler);
    }

    private void removeListeners() {
        EventManager.StartRace -= new EventHandler<StartRaceEventArgs>(startRaceHandler);
        EventManager.EndRace -= new EventHandler<EventArgs>(endRunningHandler);
        EventManager.SelectionInputKey -= new EventHandler<SelectionInputKeyEventArgs>(selectionInputKeyHandler);
        EventManager.ClickToPlay -= new EventHandler<EventArgs>(clickToPlayHandler);
    }

    private void reset() {
        selectedToPlay = false;
        enableSelectionPlayers();
        setBlocksIniPos();
        setPlayersIniPos();
    }

    #region Events
    private void startRaceHandler(object sender, EventArgs e) {
        disableSelectionPlayers();
    }
    
    /// <summary>
    /// Restores the scene and refocuses the same player, which restarts the 0.5 s delay. The screen
    /// name pads the index to two digits: index 0 gives "MainMenu_Player01", index 11 gives
    /// "MainMenu_Player12".
    /// </summary>
    private void endRunningHandler(object sender, EventArgs e) {
        reset();
        focusOnPlayer(focusedPlayer);
        AlleTro.Bridge.logScreenGoogleAnalytics("MainMenu_Player" + (focusedPlayer + 1 < 10 ? "0" : String.Empty) + (focusedPlayer + 1));
    }

    /// <summary>
    /// Once a player is chosen to play, input is ignored. At either end of the list the focus stays
    /// put, but the screen is still logged again.
    /// </summary>
    private void selectionInputKeyHandler(object sender, SelectionInputKeyEventArgs e) {
        if (!selectedToPlay) {
            if (e.InputAction == InputAction.Left) {
                focusOnPlayer(focusedPlayer - 1);
            } else if (e.InputAction == InputAction.Right) {
                focusOnPlayer(focusedPlayer + 1);
            }
            AlleTro.Bridge.logScreenGoogleAnalytics("MainMenu_Player" + (focusedPlayer + 1 < 10 ? "0" : String.Empty) + (focusedPlayer + 1));
        }
    }

    /// <summary>
    /// Out-of-range indices are ignored, which stops the focus at the ends of the list.
    /// </summary>
    private void focusOnPlayer(int playerInd) {
        if (playerInd >= 0 && playerInd < playersMoves.Count) {
            focusedPlayer = playerInd;
            focusedTime = Time.time;
            EventManager.OnFocusPlayer(focusedPlayer);
        }
    }

    private void clickToPlayHandler(object sender, EventArgs e) {
        selectToPlay();
    }
    #endregion

    /// <summary>
    /// Sends the focused model 30 units further along z than its current target, starting from
    /// speed 0.
    /// </summary>
    private void selectToPlay() {
        selectedToPlay = true;
        EventManager.OnSelectToPlay(focusedPlayer, 2);
        setMove(focusedPlayer, true, playersMoves[focusedPlayer].targetPos + new Vector3(0, 0, 30), 10, 0);
    }

    #region Blocks
    private void initBlocks() {
        if (CoreConfig.Instance.gameEnvironment == GameEnvironment.Land) {
            selectionScenaryLand.SetActive(true);
            selectionScenaryAir.SetActive(false);
            selectionBlocks = selectionBlocksLand;
        } else if (CoreConfig.Instance.gameEnvironment == GameEnvironment.Air) {
            selectionScenaryLand.SetActive(false);
            selectionScenaryAir.SetActive(true);
            selectionBlocks = selectionBlocksAir;
        }
        // With 5 blocks, blockMinZ is -300 and blockMaxZ is 200, so the strip spans 500 units.
        blockMinZ = -3 * blockLength;
        blockMaxZ = blockMinZ + selectionBlocks.Count * blockLength;
    }

    /// <summary>
    /// Lays the blocks end to end from blockMinZ, one blockLength apart, slightly below zero
    /// height.
    /// </summary>
    private void setBlocksIniPos() {
        float z = blockMinZ;
        for (int n = 0; n < selectionBlocks.Count; n++) {
            selectionBlocks[n].transform.localPosition = new Vector3(0, blockLowDist, z);
            z += blockLength;
        }
    }

    /// <summary>
    /// At blocksSpeed 20 and a 0.02 s step, each block moves 0.4 units. A block that passes
    /// blockMinZ jumps forward by the strip length (for example -300.2 + 500 = 199.8), landing
    /// behind the last block so the strip loops without gaps.
    /// </summary>
    private void updateBlocks() {
        for (int n = 0; n < selectionBlocks.Count; n++) {
            selectionBlocks[n].transform.localPosition -= new Vector3(0, 0, blocksSpeed * Time.fixedDeltaTime);
            if (selectionBlocks[n].transform.localPosition.z < blockMinZ) {
                selectionBlocks[n].transform.localPosition += new Vector3(0, 0, (blockMaxZ - blockMinZ));
            }
        }
    }
    #endregion

    #region Players
    private void enableSelectionPlayers() {
        for (int n = 0; n < CoreConfig.Instance.players.Count; n++) {
            CoreConfig.Instance.players[n].playerSelection.SetActive(true);
        }
    }

    private void disableSelectionPlayers() {
        for (int n = 0; n < CoreConfig.Instance.players.Count; n++) {
            CoreConfig.Instance.players[n].playerSelection.SetActive(false);
        }
    }

    private void initPlayers() {
        playersMoves = new List<PlayerMoves>(CoreConfig.Instance.players.Count);
        for (int n = 0; n < CoreConfig.Instance.players.Count; n++) {
            playersMoves.Add(new PlayerMoves());
        }
    }

    private void setPlayersIniPos() {
        for (int n = 0; n < CoreConfig.Instance.players.Count; n++) {
            CoreConfig.Instance.players[n].playerSelection.transform.position = CoreConfig.Instance.players[n].iniSelectionPosition;
            CoreConfig.Instance.players[n].playerSelection.transform.rotation = Quaternion.identity;
            playersMoves[n].Reset();
        }
    }

    /// <summary>
    /// A move that finishes is cleared at the end of the step, so the next step's wantsToMove sees
    /// the player as idle.
    /// </summary>
    private void updatePlayers() {
        startingPlayerMoves();
        updatePlayerMoves();
        endingPlayerMoves();
    }

    /// <summary>
    /// Each new move reverses the last direction. Forward targets are 3.5 units past the start
    /// position for the focused player and 8 for the others; backward targets are -0.1. Because
    /// Reset leaves isMovingForward true, the first move after a reset goes backward.
    /// </summary>
    private void startingPlayerMoves() {
        for (int n = 0; n < playersMoves.Count; n++) {
            if (wantsToMove(n)) {
                bool forward = !playersMoves[n].isMovingForward;
                setMove(n, forward,
                        moveTo(n, forward ? (n == focusedPlayer ? 3.5f : 8f) : -0.1f),
                        moveTargetSpeed(forward),
                        0);
            }
        }
    }

    private void updatePlayerMoves() {
        for (int n = 0; n < playersMoves.Count; n++) {
            if (playersMoves[n].isMoving) {
                updateSpeed(n);
                Transform ptransf = CoreConfig.Instance.players[n].playerSelection.transform;
                // Lerp covers the fraction speed × fixedDeltaTime of the remaining distance each
                // step, so the motion eases out. For example, speed 5 at 0.02 s covers 10% per
                // step.
                ptransf.position = Vector3.Lerp(ptransf.position, playersMoves[n].targetPos, playersMoves[n].speed * Time.fixedDeltaTime);
            }
        }
    }

    private void endingPlayerMoves() {
        for (int n = 0; n < playersMoves.Count; n++) {
            if (playersMoves[n].isMoving && reachedDestiny(n)) {
                playersMoves[n].isMoving = false;
            }
        }
    }

    /// <summary>
    /// Any idle player that isn't focused may start a move. The focused player must wait 0.5 s
    /// after gaining focus, and then may start if it is idle or heading back, so a newly focused
    /// player heading back is turned forward.
    /// </summary>
    private bool wantsToMove(int nPlayer) {
        return nPlayer != focusedPlayer && !playersMoves[nPlayer].isMoving ||
                nPlayer == focusedPlayer && Time.time - focusedTime > 0.5f && (!playersMoves[nPlayer].isMovingForward || !playersMoves[nPlayer].isMoving);
    }

    private void setMove(int nPlayer, bool forward, Vector3 targetPos, float targetSpeed, float speed) {
        playersMoves[nPlayer].isMoving = true;
        playersMoves[nPlayer].isMovingForward = forward;
        playersMoves[nPlayer].targetPos = targetPos;
        playersMoves[nPlayer].targetSpeed = targetSpeed;
        playersMoves[nPlayer].speed = speed;
    }

    private Vector3 moveTo(int nPlayer, float dist) {
        return CoreConfig.Instance.players[nPlayer].iniSelectionPosition + new Vector3(0, 0, dist);
    }

    private float moveTargetSpeed(bool forward) {
        // Forward moves get a random target speed from 5 to 6, which varies the pace between
        // players; backward moves get 0.3.
        return forward ? UnityEngine.Random.Range(5f, 6f) : 0.3f;
    }

    /// <summary>
    /// Speed rises 0.01 per step, so going from 0 to 5 takes 500 steps. Once at target speed and
    /// inside the near zone, it drops 0.05 per step going forward or 0.001 going back, then is
    /// reset to 0.1 on the step after it reaches 0.1 or less.
    /// </summary>
    private void updateSpeed(int nPlayer) {
        if (playersMoves[nPlayer].speed < playersMoves[nPlayer].targetSpeed) {
            playersMoves[nPlayer].speed += 0.01f;
        } else {
            if (nearDestiny(nPlayer)) {
                float minSpeed = 0.1f;
                if (playersMoves[nPlayer].speed > minSpeed) {
                    playersMoves[nPlayer].speed -= (playersMoves[nPlayer].isMovingForward ? 0.05f : 0.001f);
                } else {
                    playersMoves[nPlayer].speed = minSpeed;
                }
            }
        }
    }

    /// <summary>
    /// A move counts as done within 0.2 units of the target.
    /// </summary>
    private bool reachedDestiny(int nPlayer) {
        return Vector3.Distance(CoreConfig.Instance.players[nPlayer].playerSelection.transform.position, playersMoves[nPlayer].targetPos) < 0.2f;
    }

    /// <summary>
    /// The slowdown zone is 2 units going forward and 0.5 going back.
    /// </summary>
    private bool nearDestiny(int nPlayer) {
        return Vector3.Distance(CoreConfig.Instance.players[nPlayer].playerSelection.transform.position, playersMoves[nPlayer].targetPos) < (playersMoves[nPlayer].isMovingForward ? 2f : 0.5f);
    }
    #endregion

    #region Skybox
    /// <summary>
    /// Applies the accumulated angle before stepping it, so the first frame uses 0. The angle then
    /// changes by skyboxRotationStep each step and is never wrapped.
    /// </summary>
    private void updateCubemap() {
        Material mat = RenderSettings.skybox;
        mat.SetFloat("_Rotation", skyboxRotation);
        RenderSettings.skybox = mat;
        skyboxRotation += skyboxRotationStep;
    }
    #endregion
}
