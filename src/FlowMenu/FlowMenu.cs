/*
 * Runs the main menu as a fan of textured cards that fly into place, shift along as the selection
 * changes and slide away when a choice opens another screen. Update runs once per frame: it
 * requests menu music while shown, scrolls the floor background, asks for the selected item's LED
 * skin, reads input, steps each card's animation and rebuilds the vertex and index arrays that
 * Draw submits in a single call. The selection is a list index that wraps at both ends, and each
 * pass the list is rotated so the selected card takes display slot zero. HideMenu stops input and
 * marks the menu hidden; ShowMenu reverses that after a short input delay.
 */
namespace FractureHD.FlowMenu
{
    using FractureHD;
    using FractureHD.FlowMenu.InputControl;
    using FractureHD.GamePlay.PlayerSelection;
    using FractureHD.GamePlay.PlayerSelection.BattleSelectionScreens;
    using FractureHD.HighScores;
    using FractureHD.Instructions;
    using FractureHD.LEDSkin;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;

    public class FlowMenu
    {
        /// <summary>
        /// Pixels the floor image moves per frame; 1080 is 18 steps of 60, so the offset lands
        /// exactly on 0 and on 1080.
        /// </summary>
        private int backgroundIncrement = 60;
        /// <summary>
        /// Updates skipped after a selection move that follows an update without one; longer than
        /// the repeat delay below, so a held direction pauses before it starts repeating.
        /// </summary>
        private const int framesToDelayFirstButtonPress = 15;
        /// <summary>
        /// Updates skipped between moves while each processed update keeps changing the selection.
        /// </summary>
        private const int framesToDelayConsecutiveButtonPress = 8;
        /// <summary>
        /// Countdown of updates left to ignore; while it is positive the input monitor is not even
        /// polled.
        /// </summary>
        private int framesToDelayListeningToUserInput;
        private bool listenToUserInput = true;
        /// <summary>
        /// True when the last processed input update moved the selection, which picks the shorter
        /// repeat delay.
        /// </summary>
        private bool IndexChangedLastAvailableUpdate;
        private const int framesToDelayAfterHide = 20;
        private bool isMenuHidden;
        /// <summary>
        /// Downward shift of the floor image in pixels, from 0 (in view) to 1080 (pushed off a
        /// 1080-high screen).
        /// </summary>
        private int backgroundVerticleOffset;
        private readonly GameSystem gameSystem;
        /// <summary>
        /// Ensures the staggered hide targets are queued once per hide; ShowMenu clears it.
        /// </summary>
        private bool hasSentHideInstruction;
        private readonly InputMonitor inputMonitor = new InputMonitor();
        private List<FlowMenuItem> menuItems;
        /// <summary>
        /// The card in slot n is turned to StartingRotation + RotationOffset × n degrees, so slot 0
        /// sits at 10 and slot 3 at 40.
        /// </summary>
        private float StartingRotation = 10f;
        private float RotationOffset = 10f;
        private Vector3 targetSelectedItemPosition;
        private Vector3 targetItemOffset;
        private Vector3 startingItemPosition;
        private Vector3 startingItemOffset;
        /// <summary>
        /// Twelve entries per card: two triangles for the card face and two for its shadow.
        /// </summary>
        private VertexPositionColorTexture[] shapeVertices;
        private short[] vertexIndices;
        private int selectedMenuItemOrdinal;
        private int previouslySelectedMenuItemOrdinal;
        /// <summary>
        /// Set once instructions have been offered; single player sets it without showing them, so
        /// a later multiplayer pick goes straight to its screen.
        /// </summary>
        private bool HasShownInstructions;
        /// <summary>
        /// Moves the selection to the first item only; previouslySelectedMenuItemOrdinal is left as
        /// it was, so the next processed input update sees a change and plays the change sound,
        /// applies the repeat delay and bumps card 0.
        /// </summary>
        public void SetToSinglePlayerSelection()
        {
            selectedMenuItemOrdinal = 0;
        }
        public enum FlowMenuAction
        {
            SinglePlayerMode,
            CooperativeMode,
            BattleMode,
            BattleModeVsCPU,
            Help,
            HighScores,
            About,
            Unlock,
            ReturnToArcade
        }

        public FlowMenu(GameSystem gameSystem)
        {
            this.gameSystem = gameSystem;
            RefreshMenuItems();
        }

        /// <summary>
        /// Builds the cards in display order; the order of the AddMenuItem calls fixes each card's
        /// list index, which is the selection ordinal used everywhere else. The first card starts
        /// selected.
        /// </summary>
        private void RefreshMenuItems()
        {
            // Final slot n lies at (3n, 0, -0.8n) relative to slot 0, while cards start spread far
            // out at (50n, 5 + 4n, -10n) and animate in.
            targetSelectedItemPosition = new Vector3(0, 0, 0);
            targetItemOffset = new Vector3(3, 0, -8f / 10f);
            startingItemPosition = new Vector3(0, 5, 0);
            startingItemOffset = new Vector3(50, 4, -10);

            menuItems = new List<FlowMenuItem>();

            this.AddMenuItem(FlowMenuAction.SinglePlayerMode, 0, 0, "singlePlayer");
            this.AddMenuItem(FlowMenuAction.CooperativeMode, 0, 1, "cooperative");
            this.AddMenuItem(FlowMenuAction.BattleMode, 0, 2, "battle");
            this.AddMenuItem(FlowMenuAction.BattleModeVsCPU, 1, 2, "battleCPU");
            this.AddMenuItem(FlowMenuAction.Help, 0, 3, "help");
            this.AddMenuItem(FlowMenuAction.HighScores, 1, 0, "highScores");
            this.AddMenuItem(FlowMenuAction.ReturnToArcade, 1, 1, "returnToArcade");

            menuItems[0].SetAsSelected();

            // 3 vertices × 2 triangles × 2 (card and shadow) per card, 84 entries for seven cards.
            shapeVertices = new VertexPositionColorTexture[menuItems.Count * 3 * 2 * 2];
            vertexIndices = new short[menuItems.Count * 3 * 2 * 2];
        }

        /// <summary>
        /// Uses the current count as the new card's slot before adding it, so its start and target
        /// scale with call order; e.g. the third card (count 2) starts at (100, 13, -20), aims at
        /// (6, 0, -1.6) and turns from 10 to 30 degrees.
        /// </summary>
        private void AddMenuItem(FlowMenuAction ItemAction, int TextureRow, int TextureColumn, String ledSkinName)
        {
            Vector3 itemPosition = startingItemPosition;
            itemPosition.X += startingItemOffset.X * menuItems.Count;
            itemPosition.Y += startingItemOffset.Y * menuItems.Count;
            itemPosition.Z += startingItemOffset.Z * menuItems.Count;

            Vector3 targetPosition = new Vector3();
            targetPosition.X = targetItemOffset.X * menuItems.Count;
            targetPosition.Y = targetItemOffset.Y * menuItems.Count;
            targetPosition.Z = targetItemOffset.Z * menuItems.Count;

            float startingDegreesRotation = this.StartingRotation;
            float targetDegreesRotation = this.StartingRotation + this.RotationOffset * menuItems.Count;

            var flowMenuItem = new FlowMenuItem(ItemAction, ledSkinName, TextureRow, TextureColumn, itemPosition, targetPosition, startingDegreesRotation, targetDegreesRotation);
            flowMenuItem.Update();

            menuItems.Add(flowMenuItem);
        }

        /// <summary>
        /// Plays the select sound, kicks the chosen card, then hides the menu and acts on the
        /// card's action; playerIndex is the pad that confirmed and goes to the single-player and
        /// versus selection screens. In trial mode the multiplayer modes go through a NagScreen
        /// wrapper and skip instructions; otherwise the first multiplayer launch adds an
        /// InstructionScreen built around the chosen screen.
        /// </summary>
        private void RunSelectedItem(PlayerIndex playerIndex)
        {
            this.gameSystem.AudioManagerInstance.PlaySelect();
            menuItems[selectedMenuItemOrdinal].ApplyVelocity(new Vector3(0, 1.5f, 5));
            switch (menuItems[selectedMenuItemOrdinal].ItemAction)
            {
                case FlowMenuAction.SinglePlayerMode:
                    this.HideMenu();
                    var singlePlayerSelectionScreen = new SinglePlayerSelectionScreen(gameSystem, playerIndex);
                    this.gameSystem.GameScreenManagerInstance.AddGameScreen(singlePlayerSelectionScreen);
                    this.HasShownInstructions = true;
                    break;

                case FlowMenuAction.CooperativeMode:
                    HideMenu();
                    IGameScreen cooperativePlayerSelectionScreen;
                    // In trial mode the real screen is still built, but placed inside a NagScreen.
                    if (!Guide.IsTrialMode)
                    {
                        cooperativePlayerSelectionScreen = new CooperativePlayerSelectionScreen(gameSystem, playerIndex);
                    }
                    else
                    {
                        cooperativePlayerSelectionScreen = new NagScreen(gameSystem, new CooperativePlayerSelectionScreen(gameSystem, playerIndex));
                    }

                    // Multiplayer instructions are inserted only before the first non-trial
                    // multiplayer launch, after which the flag stays set.
                    if (HasShownInstructions || Guide.IsTrialMode)
                    {
                        this.gameSystem.GameScreenManagerInstance.AddGameScreen(cooperativePlayerSelectionScreen);
                    }
                    else
                    {
                        this.gameSystem.GameScreenManagerInstance.AddGameScreen(new InstructionScreen(this.gameSystem, cooperativePlayerSelectionScreen, PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four));
                        HasShownInstructions = true;
                    }
                    break;
                case FlowMenuAction.BattleMode:
                    HideMenu();
                    IGameScreen battleSelectionScreen;
                    if (!Guide.IsTrialMode)
                    {
                        battleSelectionScreen = new PlayerVsPlayerLocalSelectionScreen(gameSystem, playerIndex);
                    }
                    else
                    {
                        battleSelectionScreen = new NagScreen(gameSystem, new PlayerVsPlayerLocalSelectionScreen(gameSystem, playerIndex));
                    }
                    if (HasShownInstructions || Guide.IsTrialMode)
                    {
                        this.gameSystem.GameScreenManagerInstance.AddGameScreen(battleSelectionScreen);
                    }
                    else
                    {
                        this.gameSystem.GameScreenManagerInstance.AddGameScreen(new InstructionScreen(this.gameSystem, battleSelectionScreen, PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four));
                        HasShownInstructions = true;
                    }
                    break;
                case FlowMenuAction.BattleModeVsCPU:
                    HideMenu();
                    IGameScreen battleVsComputerSelectionScreen;
                    if (!Guide.IsTrialMode)
                    {
                        battleVsComputerSelectionScreen = new PlayerVsXBoxSelectionScreen(gameSystem, playerIndex);
                    }
                    else
                    {
                        battleVsComputerSelectionScreen = new NagScreen(gameSystem, new PlayerVsXBoxSelectionScreen(gameSystem, playerIndex));
                    }
                    if (HasShownInstructions || Guide.IsTrialMode)
                    {
                        this.gameSystem.GameScreenManagerInstance.AddGameScreen(battleVsComputerSelectionScreen);
                    }
                    else
                    {
                        this.gameSystem.GameScreenManagerInstance.AddGameScreen(new InstructionScreen(this.gameSystem, battleVsComputerSelectionScreen, PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four));
                        HasShownInstructions = true;
                    }
                    break;
                case FlowMenuAction.Help:
                    HideMenu();
                    // Passes null where the multiplayer cases pass their selection screen, and
                    // leaves HasShownInstructions unchanged.
                    this.gameSystem.GameScreenManagerInstance.AddGameScreen(new InstructionScreen(this.gameSystem, null, PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four));
                    break;
                case FlowMenuAction.HighScores:
                    HideMenu();
                    var highScoreScreen = new HighScoreScreen(this.gameSystem, null, PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four);
                    this.gameSystem.GameScreenManagerInstance.AddGameScreen(highScoreScreen);
                    break;
                case FlowMenuAction.ReturnToArcade:
                    HideMenu();
                    // Trial mode shows a quit nag screen; otherwise the game exits directly.
                    if (Guide.IsTrialMode)
                    {
                        this.gameSystem.GameScreenManagerInstance.AddGameScreen(new NagScreenQuit(gameSystem, null));
                    }
                    else
                    {
                        this.gameSystem.Exit();
                    }
                    break;
            }
        }

        /// <summary>
        /// Input is handled before the cards step, so they move with any targets set this frame,
        /// and vertices are copied last so they match this frame's card state.
        /// </summary>
        public void Update()
        {
            if (!isMenuHidden)
                gameSystem.AudioManagerInstance.RequestMainMenuMusic();
            UpdateBackgroundPosition();
            UpdateLEDDisplay();
            UpdateHandleUserInput();
            UpdateMenuItems();
            PrepareVertexes();
        }

        /// <summary>
        /// Reads navigation and confirm input, updates the selection with repeat delays and
        /// wraparound, then gives every card the target of its display slot. Because
        /// RunSelectedItem can call HideMenu partway through, the rest of that same pass runs with
        /// the menu hidden and queues the exit animation; later passes skip the whole block until
        /// ShowMenu.
        /// </summary>
        private void UpdateHandleUserInput()
        {
            if (framesToDelayListeningToUserInput > 0)
            {
                framesToDelayListeningToUserInput--;
                return;
            }

            if (listenToUserInput)
            {
                PlayerIndex selectedPlayer;
                inputMonitor.Update();
                if (inputMonitor.IsSelected(out selectedPlayer) == true)
                {
                    RunSelectedItem(selectedPlayer);
                }

                // Next wins when both directions report in the same update.
                if (inputMonitor.GetNextItem())
                    selectedMenuItemOrdinal++;
                else if (inputMonitor.GetPreviousItem())
                    selectedMenuItemOrdinal--;

                // Holding a direction moves once, skips 15 updates, moves again, then skips 8
                // between each further move; an update with no move brings back the long delay.
                if (selectedMenuItemOrdinal != previouslySelectedMenuItemOrdinal)
                {
                    gameSystem.AudioManagerInstance.PlayChangeSelection();
                    if (IndexChangedLastAvailableUpdate)
                    {
                        framesToDelayListeningToUserInput = framesToDelayConsecutiveButtonPress;
                    }
                    else
                    {
                        framesToDelayListeningToUserInput = framesToDelayFirstButtonPress;
                    }
                    IndexChangedLastAvailableUpdate = true;
                }
                else
                {
                    IndexChangedLastAvailableUpdate = false;
                }

                const float velocity = 2.3f;
                // Moving forward bumps the card being left, moving back bumps the newly selected
                // one; e.g. with seven cards, next from 6 gives 7, bumps card 6 and wraps to 0
                // below, while previous from 0 gives -1, wraps to 6 first and bumps card 6.
                if (selectedMenuItemOrdinal > previouslySelectedMenuItemOrdinal)
                {
                    menuItems[previouslySelectedMenuItemOrdinal].ApplyVelocity(new Vector3(0, velocity, 0));
                }
                else if (selectedMenuItemOrdinal < previouslySelectedMenuItemOrdinal)
                {
                    // Wrap before indexing, since menuItems[-1] would throw.
                    if (selectedMenuItemOrdinal < 0)
                    {
                        selectedMenuItemOrdinal = menuItems.Count - 1;
                    }
                    menuItems[selectedMenuItemOrdinal].ApplyVelocity(new Vector3(0, velocity, 0));
                }

                if (selectedMenuItemOrdinal >= menuItems.Count)
                {
                    selectedMenuItemOrdinal = 0;
                }
                else if (selectedMenuItemOrdinal < 0)
                {
                    selectedMenuItemOrdinal = menuItems.Count - 1;
                }
                previouslySelectedMenuItemOrdinal = selectedMenuItemOrdinal;

                // Display slot itemIndex shows list item (itemIndex + selection) mod count; with
                // seven cards and selection 5, slot 0 is card 5, slot 1 card 6 and slot 2 card 0.
                for (int itemIndex = 0; itemIndex < menuItems.Count; itemIndex++)
                {
                    int itemInListIndex = itemIndex + selectedMenuItemOrdinal;
                    if (itemInListIndex >= menuItems.Count)
                    {
                        itemInListIndex -= menuItems.Count;
                    }

                    // On the first pass after hiding, each card gets two staged targets delayed 5
                    // updates per slot so they leave in turn: first its own slot pushed back 2 in
                    // Z, then from 60 + 5 × slot updates a target of (20, 0, 0) with rotation 0.
                    if (isMenuHidden && !hasSentHideInstruction)
                    {
                        this.menuItems[itemInListIndex].SetDelayedTargets(itemIndex * 5, StartingRotation + RotationOffset * itemIndex, new Vector3(targetItemOffset.X * itemIndex, targetItemOffset.Y * itemIndex, targetItemOffset.Z * itemIndex - 2), new Vector3(0, 1.5f, 0));
                        this.menuItems[itemInListIndex].SetDelayedTargets(60 + itemIndex * 5, 0, new Vector3(20, 0, 0), new Vector3(0, 0, 0));
                        // Marked after the last slot so the staged targets are queued only once
                        // per hide.
                        if (itemIndex == menuItems.Count - 1)
                            this.hasSentHideInstruction = true;
                    }
                    else if (!isMenuHidden || !hasSentHideInstruction)
                    {
                        this.menuItems[itemInListIndex].SetDelayedTargets(0, StartingRotation + RotationOffset * itemIndex, new Vector3(targetItemOffset.X * itemIndex, targetItemOffset.Y * itemIndex, targetItemOffset.Z * itemIndex), new Vector3());
                    }
                }

                // Clear every card first so exactly one card ends up marked selected.
                for (int itemIndex = 0; itemIndex < menuItems.Count; itemIndex++)
                {
                    menuItems[itemIndex].SetAsDeSelected();
                }

                menuItems[selectedMenuItemOrdinal].SetAsSelected();
            }
        }

        private void UpdateMenuItems()
        {
            for (int itemIndex = 0; itemIndex < menuItems.Count; itemIndex++)
            {
                menuItems[itemIndex].Update();
            }
        }

        /// <summary>
        /// Requests the selected card's LED skin each frame while shown; while hidden no request is
        /// made.
        /// </summary>
        private void UpdateLEDDisplay()
        {
            if (!isMenuHidden)
            {
                SkinManager.Instance.RequestSkin(menuItems[selectedMenuItemOrdinal].ledSkinName);
            }
        }

        /// <summary>
        /// Draws the floor image full screen through the camera's scaled matrix, shifted down by
        /// the slide offset; nothing is drawn until the texture is loaded.
        /// </summary>
        public void DrawBackground(SpriteBatch spriteBatch)
        {
            if (TextureLibrary.MenuFloor != null)
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);
                spriteBatch.Draw(TextureLibrary.MenuFloor, new Rectangle(0, backgroundVerticleOffset, 1920, 1080), Color.White);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// While hidden the floor slides down 60 pixels per frame until 1080; while shown it slides
        /// back to 0, a full slide taking 18 frames.
        /// </summary>
        private void UpdateBackgroundPosition()
        {
            if (isMenuHidden && backgroundVerticleOffset < 1080)
            {
                backgroundVerticleOffset += backgroundIncrement;
            }
            if (!isMenuHidden && backgroundVerticleOffset > 0)
            {
                backgroundVerticleOffset -= backgroundIncrement;
            }
        }

        /// <summary>
        /// Copies each card's current vertices into the shared arrays slot by slot: slot s fills
        /// entries 12s to 12s + 11, face first then shadow, each quad as triangles top-left,
        /// top-right, bottom-left and bottom-left, top-right, bottom-right.
        /// </summary>
        private void PrepareVertexes()
        {
            for (int itemIndex = menuItems.Count - 1; itemIndex >= 0; itemIndex--)
            {
                int itemInListIndex = itemIndex + selectedMenuItemOrdinal;
                if (itemInListIndex >= menuItems.Count)
                    itemInListIndex -= menuItems.Count;

                int thisVertexOffset = itemIndex * 12;
                // Index entries for slot s point at the vertices of slot count - 1 - s, so the
                // index list runs from the last slot to slot 0 and the selected card's triangles
                // come last; with seven cards slot 0's indices are 72 to 83 and slot 6's are 0 to
                // 11.
                short otherVertexOffset = (short)(((menuItems.Count - 1) * 4 * 3) - thisVertexOffset);

                shapeVertices[0 + thisVertexOffset] = menuItems[itemInListIndex].VertexTopLeft;
                shapeVertices[1 + thisVertexOffset] = menuItems[itemInListIndex].VertexTopRight;
                shapeVertices[2 + thisVertexOffset] = menuItems[itemInListIndex].VertexBottomLeft;
                shapeVertices[3 + thisVertexOffset] = menuItems[itemInListIndex].VertexBottomLeft;
                shapeVertices[4 + thisVertexOffset] = menuItems[itemInListIndex].VertexTopRight;
                shapeVertices[5 + thisVertexOffset] = menuItems[itemInListIndex].VertexBottomRight;

                shapeVertices[6 + thisVertexOffset] = menuItems[itemInListIndex].VertexShadowTopLeft;
                shapeVertices[7 + thisVertexOffset] = menuItems[itemInListIndex].VertexShadowTopRight;
                shapeVertices[8 + thisVertexOffset] = menuItems[itemInListIndex].VertexShadowBottomLeft;
                shapeVertices[9 + thisVertexOffset] = menuItems[itemInListIndex].VertexShadowBottomLeft;
                shapeVertices[10 + thisVertexOffset] = menuItems[itemInListIndex].VertexShadowTopRight;
                shapeVertices[11 + thisVertexOffset] = menuItems[itemInListIndex].VertexShadowBottomRight;

                vertexIndices[0 + thisVertexOffset] = (short)(0 + otherVertexOffset);
                vertexIndices[1 + thisVertexOffset] = (short)(1 + otherVertexOffset);
                vertexIndices[2 + thisVertexOffset] = (short)(2 + otherVertexOffset);
                vertexIndices[3 + thisVertexOffset] = (short)(3 + otherVertexOffset);
                vertexIndices[4 + thisVertexOffset] = (short)(4 + otherVertexOffset);
                vertexIndices[5 + thisVertexOffset] = (short)(5 + otherVertexOffset);

                vertexIndices[6 + thisVertexOffset] = (short)(6 + otherVertexOffset);
                vertexIndices[7 + thisVertexOffset] = (short)(7 + otherVertexOffset);
                vertexIndices[8 + thisVertexOffset] = (short)(8 + otherVertexOffset);
                vertexIndices[9 + thisVertexOffset] = (short)(9 + otherVertexOffset);
                vertexIndices[10 + thisVertexOffset] = (short)(10 + otherVertexOffset);
                vertexIndices[11 + thisVertexOffset] = (short)(11 + otherVertexOffset);
            }
        }

        /// <summary>
        /// Submits every card and shadow as one triangle list from the arrays filled by
        /// PrepareVertexes; 84 vertices give 28 triangles.
        /// </summary>
        public void Draw(GraphicsDevice device)
        {
            device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, shapeVertices, 0, shapeVertices.Length, vertexIndices, 0, shapeVertices.Length / 3);
        }

        /// <summary>
        /// Only sets flags; the staged exit targets are queued by the rest of an input pass already
        /// running, as when RunSelectedItem calls this, because later passes stop listening.
        /// </summary>
        public void HideMenu()
        {
            this.isMenuHidden = true;
            this.listenToUserInput = false;
        }

        /// <summary>
        /// The 20-update input delay applies only when coming back from hidden, so calling this
        /// while shown does not stall input; clearing hasSentHideInstruction lets the next hide
        /// queue its animation again.
        /// </summary>
        public void ShowMenu()
        {
            if (this.isMenuHidden)
            {
                this.framesToDelayListeningToUserInput = framesToDelayAfterHide;
            }
            this.isMenuHidden = false;
            this.listenToUserInput = true;
            this.hasSentHideInstruction = false;
        }
    }
}
