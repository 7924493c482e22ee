/*
 * Holds the game's textures in static fields and loads them through the content manager of a
 * GameSystem. InitializeLibrary must run first to store that GameSystem; until then both loading
 * methods return without doing anything. LoadSplashTextures loads three textures on the caller's
 * thread. StartLoadingTextures loads the rest on a new thread, which sets IsLoaded only after its
 * last load. A field stays null until its load has run, so code drawing the background-loaded
 * textures should wait for IsLoaded.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;

namespace FractureHD
{
    public class TextureLibrary
    {

        #region Singleton Implementation
        /// <summary>
        /// Source of the ContentManager for every load. It is static and set once by
        /// InitializeLibrary, so the whole program shares it.
        /// </summary>
        private static GameSystem gameSystem;
        private readonly object sync = new Object();
        private static TextureLibrary instance = null;

        /// <summary>
        /// True once a non-null GameSystem is stored; StartLoadingTextures and LoadSplashTextures
        /// check it before loading.
        /// </summary>
        public static bool IsInitialized 
        { 
            get;
            private set;
        }
        /// <summary>
        /// Set true by LoadTextures after its final load, on the loading thread.
        /// </summary>
        public static bool IsLoaded
        {
            get;
            private set;
        }


        /// <summary>
        /// Private, so the only construction path is Instance; it sets both static flags to false.
        /// </summary>
        TextureLibrary()
        {
            IsLoaded = false;
            IsInitialized = false;
        }

        /// <summary>
        /// This method stores the game system and marks the library as initialized
        /// </summary>
        /// <param name="gameSystem">The game system needed to assist the content manager</param>
        public static void InitializeLibrary(GameSystem gameSystem)
        {
            // Only the first non-null GameSystem is kept; later calls leave it in place and only
            // set the flag again. Passing null before any GameSystem is stored leaves
            // IsInitialized false.
            if (TextureLibrary.gameSystem == null)
            {
                TextureLibrary.gameSystem = gameSystem;
            }
            if(TextureLibrary.gameSystem != null)
                IsInitialized = true;
        }
        /// <summary>
        /// The instance of the TextureLibrary
        /// </summary>
        public TextureLibrary Instance
        {
            // The texture fields are static, so loading and reading them does not go through this
            // instance.
            get
            {
                if (instance == null)
                {
                    lock (sync)
                    {
                        instance = new TextureLibrary();
                    }
                }

                return instance;
            }
        }
        #endregion

        #region Textures
        /// <summary>
        /// This method begins loading the non-essential textures
        /// </summary>
        public static void StartLoadingTextures()
        {
            // Without a GameSystem the loading thread is not started and IsLoaded stays false.
            if (!IsInitialized)
                return;
            // Each call starts a new thread running LoadTextures. The null checks there skip
            // textures an earlier run already set, except the first two loads.
            Thread textureThread = new Thread(TextureLibrary.LoadTextures);
            textureThread.Start();
        }
        /// <summary>
        /// This method begins loading the essential textures
        /// </summary>
        public static void LoadSplashTextures()
        {
            if (!IsInitialized)
                return;
            
            // The null checks make repeated calls load nothing already set. LEDTexture is loaded
            // here with the two logos rather than in LoadTextures.
            if (CompanyLogo == null)
                CompanyLogo = gameSystem.Content.Load<Texture2D>("CompanyLogo");
            if (RefractorLogo == null)
                RefractorLogo = gameSystem.Content.Load<Texture2D>("RefractorLogo");
            if (LEDTexture == null) 
                LEDTexture = gameSystem.Content.Load<Texture2D>("LED");
        }
        /// <summary>
        /// This private method loads all textures now that the splash screen has loaded
        /// </summary>
        private static void LoadTextures()
        {
            // These two loads have no null check, so every run of this method loads them again.
            HexagonBackgroundTile = gameSystem.Content.Load<Texture2D>("HexagonBackgroundTile");
            avatarShadow = gameSystem.Content.Load<Texture2D>("avatarShadow");
            // The affinity set here applies to this thread for the loads that follow; the two
            // loads above run before it.
            Thread.CurrentThread.SetProcessorAffinity(4);
            if (FlowMenuTexture == null)
                FlowMenuTexture = gameSystem.Content.Load<Texture2D>(@"FlowMenu\MenuTexture");
            if (MenuFloor == null)
                MenuFloor = gameSystem.Content.Load<Texture2D>("menuFloor");
            
            if (ButtonsGFX == null)
                ButtonsGFX = gameSystem.Content.Load<Texture2D>("Buttons");
            
            if (WhiteSquare == null)
                WhiteSquare = gameSystem.Content.Load<Texture2D>("WhiteSquare");
            
            
            
            if (ErasureTexture == null)
                ErasureTexture = gameSystem.Content.Load<Texture2D>(@"ErasureGraphics");
            

            if (GameBackdropSinglePlayer == null)
                GameBackdropSinglePlayer = gameSystem.Content.Load<Texture2D>("GameBackdropSinglePlayer");
            
            if (GameBackdropBattle == null)
                GameBackdropBattle = gameSystem.Content.Load<Texture2D>("GameBackdropBattle");
            
            if (SkinTexture == null)
                SkinTexture = gameSystem.Content.Load<Texture2D>("HexagonSkin");
            

            if (Pause1 == null)
                Pause1 = gameSystem.Content.Load<Texture2D>(@"PauseMenu\Paused1");
            
            if (Pause2 == null)
                Pause2 = gameSystem.Content.Load<Texture2D>(@"PauseMenu\Paused2");

            // The instruction and mode-title textures always come from the English folder; nothing
            // here selects another language.
            if (InstructionsPage1 == null)
                InstructionsPage1 = gameSystem.Content.Load<Texture2D>(@"Languages\English\InstructionsPage1");
            if (InstructionsPage1Highlight == null)
                InstructionsPage1Highlight = gameSystem.Content.Load<Texture2D>(@"Languages\English\InstructionsPage1Highlight");
            if (InstructionsPage2 == null)
                InstructionsPage2 = gameSystem.Content.Load<Texture2D>(@"Languages\English\InstructionsPage2");
            
            if (TimerDisplay == null)
                TimerDisplay = gameSystem.Content.Load<Texture2D>("TimerDisplay");
            
            if (SpecialPiece == null)
                SpecialPiece = gameSystem.Content.Load<Texture2D>("SpecialPiece");
            
            if (HexagonLaunchPad == null)
                HexagonLaunchPad = gameSystem.Content.Load<Texture2D>("HexagonLaunchPad");


            if (SinglePlayer == null)
                SinglePlayer = gameSystem.Content.Load<Texture2D>(@"Languages\English\SinglePlayer");
            if (Cooperative == null)
                Cooperative = gameSystem.Content.Load<Texture2D>(@"Languages\English\Cooperative");
            if (Battle == null)
                Battle = gameSystem.Content.Load<Texture2D>(@"Languages\English\Battle");
            
            if (ScoreDisplayModule == null)
                ScoreDisplayModule = gameSystem.Content.Load<Texture2D>("ScoreDisplayModule");
            if(ScoreCard == null)
                ScoreCard = gameSystem.Content.Load<Texture2D>("ScoreCard");
            if(SinglePlayerInstructionsBackground == null)
                SinglePlayerInstructionsBackground = gameSystem.Content.Load<Texture2D>(@"Languages\English\SinglePlayerInstructionsBackground");
            if(SinglePlayerInstructionsPage1 == null)
                SinglePlayerInstructionsPage1 = gameSystem.Content.Load<Texture2D>(@"Languages\English\SinglePlayerInstructionsPage1");
            if(SinglePlayerInstructionsPage2 == null)
                SinglePlayerInstructionsPage2 = gameSystem.Content.Load<Texture2D>(@"Languages\English\SinglePlayerInstructionsPage2");
            if(BattleResultBackdrop == null)
                BattleResultBackdrop = gameSystem.Content.Load<Texture2D>("BattleResultBackdrop");
            if (CooperativeWait == null) CooperativeWait = gameSystem.Content.Load<Texture2D>("CooperativeWait");
            if(HighScoreDisplay == null)
                HighScoreDisplay = gameSystem.Content.Load<Texture2D>("HighScoreDisplay");
            if(NagScreen == null)
                NagScreen = gameSystem.Content.Load<Texture2D>("NagScreen");

            // Set only after every load above has returned.
            IsLoaded = true;


        }
        //Splash Screen Textures
        public static Texture2D CompanyLogo;
        public static Texture2D RefractorLogo;
        /// <summary>
        /// Declared with the splash textures but loaded by LoadTextures, so it stays null until the
        /// background run reaches it.
        /// </summary>
        public static Texture2D WhiteSquare;
        public static Texture2D fadeBackground;
        /// <summary>
        /// Loaded by LoadSplashTextures, so it is available without waiting for IsLoaded once that
        /// method has run.
        /// </summary>
        public static Texture2D LEDTexture;
        //Menu Textures
        public static Texture2D FlowMenuTexture;
        public static Texture2D ButtonsGFX;
        //Core Game Textures
        public static Texture2D ErasureTexture;
        public static Texture2D HexagonBackgroundTile;
        public static Texture2D GameBackdropSinglePlayer;
        public static Texture2D GameBackdropBattle;
        public static Texture2D SkinTexture;
        public static Texture2D HexagonLaunchPad;
        //Core Menu Textures
        public static Texture2D MenuFloor;
        public static Texture2D Pause1;
        public static Texture2D Pause2;
        public static Texture2D InstructionsPage1;
        public static Texture2D InstructionsPage1Highlight;
        public static Texture2D InstructionsPage2;
        public static Texture2D SinglePlayer;
        public static Texture2D Cooperative;
        public static Texture2D Battle;
        //HUD
        public static Texture2D TimerDisplay;
        public static Texture2D SpecialPiece;
        public static Texture2D ScoreDisplayModule;
        //Active Modules
        public static Texture2D ScoreCard;
        public static Texture2D SinglePlayerInstructionsBackground;
        public static Texture2D SinglePlayerInstructionsPage1;
        public static Texture2D SinglePlayerInstructionsPage2;
        public static Texture2D BattleResultBackdrop;
        public static Texture2D CooperativeWait;
        public static Texture2D HighScoreDisplay;
        public static Texture2D NagScreen;

        //Avatars
        public static Texture2D avatarShadow;
        #endregion
        
    }
}
