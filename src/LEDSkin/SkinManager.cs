/*
 * Keeps one shared catalogue of LED skins and tracks which skin is current. Each skin is built
 * from a list of WeightedMicroPattern entries, a list of WeightedShapeAndSpan entries and a list
 * of PatternEnum values. The lazily created singleton's constructor fills the catalogue through
 * BuildSkins and then selects "SinglePlayer", so a current skin is set by the time Instance
 * returns. Skins are stored under upper-cased names, so RequestSkin and GetSkin ignore the letter
 * case of the name they are given. GetLEDSetting and GetAvailablePatterns forward to whichever
 * skin RequestSkin last selected.
 */
using FractureHD.LED.Patterns;
using Microsoft.Xna.Framework;
using FractureHD.LED;
using System.Collections.Generic;
using System;

namespace FractureHD.LEDSkin
{
    /// <summary>
    /// The skin catalogue lives in a static field while the current selection is an instance field.
    /// Because the constructor is private and Instance hands out a single object, the two behave as
    /// one piece of shared state.
    /// </summary>
    public class SkinManager
    {
        /// <summary>
        /// This is the lock object for the Instance getter. Two threads touching Instance for the
        /// first time cannot both construct a manager, and so cannot both run BuildSkins, which
        /// replaces the static dictionary.
        /// </summary>
        private static readonly object sync = new object();
        private static Random random = new Random(684684);
        /// <summary>
        /// Holds a reference to a Skin object taken from the dictionary, and only RequestSkin
        /// assigns it. If BuildSkins runs again later, this field keeps the older Skin object until
        /// RequestSkin is called again.
        /// </summary>
        private Skin CurrentSkin;

        /// <summary>
        /// Maps an upper-cased skin name to its Skin, for example "returnToArcade" is stored under
        /// "RETURNTOARCADE". The field is null until BuildSkins first runs, and each later call
        /// replaces the whole dictionary.
        /// </summary>
        private static Dictionary<string, Skin> skins;

        private static SkinManager instance;
        public static SkinManager Instance
        {
            get
            {
                // The outer check lets every call after the first return without taking the lock.
                if (instance == null)
                {
                    lock (sync)
                    {
                        // The inner check is needed because a second thread may have waited on the
                        // lock while the first one created the instance. Without it, that thread
                        // would build a second manager and rebuild every skin.
                        if (instance == null)
                        {
                            // Creating the manager runs BuildSkins and RequestSkin, so the first
                            // access to Instance pays for building every skin.
                            instance = new SkinManager();
                        }
                    }
                }

                return instance;
            }
        }

        public string CurrentSkinName
        {
            // Returns the name exactly as it was passed to the Skin constructor. For example,
            // after RequestSkin("RETURNTOARCADE") this gives "returnToArcade", not the upper-case
            // dictionary key.
            get { return CurrentSkin.Name; }
        }


        #region Constructors

        /// <summary>
        /// Private, so Instance is the only place a manager is created.
        /// </summary>
        private SkinManager()
        {
            // This must run before RequestSkin. Until BuildSkins assigns the dictionary, skins is
            // null and the ContainsKey call in RequestSkin would throw NullReferenceException.
            BuildSkins();
            // "SinglePlayer" upper-cases to "SINGLEPLAYER", which is the key AddSkin gave the skin
            // named "singleplayer". That skin becomes the starting selection, and CurrentSkinName
            // then reports "singleplayer".
            RequestSkin("SinglePlayer");
        }
        #endregion

        /// <summary>
        /// Switches the LED skin to the given skin name
        /// </summary>
        /// <param name="skinName">The name of the skin to switch to</param>
        public void RequestSkin(string skinName)
        {
            // The name is upper-cased before lookup, so "level2", "Level2" and "LEVEL2" all find
            // the same skin. A null name throws NullReferenceException at the ToUpper call.
            if (skins.ContainsKey(skinName.ToUpper()))
            {
                // This runs only when the key exists. An unknown name leaves the previously
                // selected skin in place and gives no sign that the request failed.
                CurrentSkin = skins[skinName.ToUpper()];
            }
        }


        /// <summary>
        /// Looks up a skin by name in the same case-insensitive way as RequestSkin, but leaves the
        /// current selection unchanged.
        /// </summary>
        public Skin GetSkin(string skinName)
        {
            if (skins.ContainsKey(skinName.ToUpper()))
            {
                return skins[skinName.ToUpper()];
            }
            else
            {
                // An unknown name returns null rather than throwing, so callers must check the
                // result before using it.
                return null;
            }
        }

        private void AddSkin(Skin skin)
        {
            // Names are compared upper-cased, so a later skin whose name differs only in case,
            // such as "Level2" after "level2", is silently dropped. The first registration under a
            // key always wins.
            if (!skins.ContainsKey(skin.Name.ToUpper()))
            {
                skins.Add(skin.Name.ToUpper(), skin);
            }
        }

        /// <summary>
        /// Returns the enabled LED setting for the led system currently running.
        /// </summary>
        public LEDSetting GetLEDSetting()
        {
            // Forwards to the current skin. The constructor has already selected "singleplayer",
            // so CurrentSkin is set here once Instance has returned.
            return CurrentSkin.GetLEDSetting();
        }

        public List<PatternEnum> GetAvailablePatterns()
        {
            // Reads AvailablePatterns from whichever skin is current at the moment of the call. A
            // later RequestSkin affects only later calls.
            return CurrentSkin.AvailablePatterns;
        }

        /// <summary>
        /// Builds every skin from scratch, creating new micro pattern and shape list objects on
        /// each call, and registers each one through AddSkin. Every region follows the same recipe:
        /// micro patterns, then shapes looked up in LEDShapeDictionary.Instance.Shapes, then a
        /// PatternEnum list. These three are passed together to the Skin constructor along with the
        /// skin's name.
        /// </summary>
        public void BuildSkins()
        {
            // Assigning a new dictionary rather than clearing the old one means skins from an
            // earlier call are dropped entirely, while CurrentSkin can still refer to one of them.
            skins = new Dictionary<string, Skin>();

            #region blue
            // Each of these calls passes 40, a Color built from red, green and blue bytes, and
            // Color.Black.
            LEDMicroPattern singlePlayerSoloGameMiniPattern1 = LEDMicroPattern.Build(40, new Color(255, 0, 0), Color.Black);
            LEDMicroPattern singlePlayerSoloGameMiniPattern2 = LEDMicroPattern.Build(40, new Color(107, 14, 14), Color.Black);
            LEDMicroPattern singlePlayerSoloGameMiniPattern3 = LEDMicroPattern.Build(40, new Color(255, 92, 92), Color.Black);

            LEDMicroPattern greenMiniPattern = LEDMicroPattern.Build(40, new Color(0, 255, 0), Color.Black);
            LEDMicroPattern darkGreenMiniPattern = LEDMicroPattern.Build(40, new Color(23, 123, 23), Color.Black);
            LEDMicroPattern lightGreenMiniPattern = LEDMicroPattern.Build(40, new Color(144, 220, 144), Color.Black);

            // The list is named silver but holds the three micro patterns above, built from
            // Color(255,0,0), Color(107,14,14) and Color(255,92,92), each passed with 10.
            List<WeightedMicroPattern> silver = new List<WeightedMicroPattern>();
            WeightedMicroPattern Playing = new WeightedMicroPattern(singlePlayerSoloGameMiniPattern1, 10);
            WeightedMicroPattern FlashingDim = new WeightedMicroPattern(singlePlayerSoloGameMiniPattern2, 10);
            WeightedMicroPattern FlashingBright = new WeightedMicroPattern(singlePlayerSoloGameMiniPattern3, 10);
            silver.Add(Playing);
            silver.Add(FlashingDim);
            silver.Add(FlashingBright);

            // This list holds four diamond shapes, each passed with the same 1 and 10.
            List<WeightedShapeAndSpan> DiamondSquareControlPanelSmall = new List<WeightedShapeAndSpan>();
            DiamondSquareControlPanelSmall.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.DiamondLarge], 1, 10));
            DiamondSquareControlPanelSmall.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.DiamondMedium], 1, 10));
            DiamondSquareControlPanelSmall.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.DiamondSmall], 1, 10));
            DiamondSquareControlPanelSmall.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.DiamondMulti], 1, 10));

            // Registered under the key "BLUE". It uses the red-based micro patterns from the
            // silver list together with the diamond shapes, and has ArrowWipeNorthToSouth as its
            // only pattern.
            Skin skin1 = new Skin("blue", silver, DiamondSquareControlPanelSmall, new List<PatternEnum>() { PatternEnum.ArrowWipeNorthToSouth });
            AddSkin(skin1);
            #endregion

            #region singleplayer-old
            // These three Color values are wrapped with 10 each in BlueMicroPatterns and used only
            // by the "singleplayer-old" skin below.
            LEDMicroPattern blue = LEDMicroPattern.Build(40, new Color(0, 0, 255), Color.Black);
            LEDMicroPattern DarkBlue = LEDMicroPattern.Build(40, new Color(13, 33, 107), Color.Black);
            LEDMicroPattern LightBlue = LEDMicroPattern.Build(40, new Color(116, 168, 232), Color.Black);


            List<WeightedMicroPattern> BlueMicroPatterns = new List<WeightedMicroPattern>();
            BlueMicroPatterns.Add(new WeightedMicroPattern(blue, 10));
            BlueMicroPatterns.Add(new WeightedMicroPattern(DarkBlue, 10));
            BlueMicroPatterns.Add(new WeightedMicroPattern(LightBlue, 10));

            // This list holds a square and a diamond multi shape, each passed with 1 and 10.
            List<WeightedShapeAndSpan> SquareDiamondControlPanel = new List<WeightedShapeAndSpan>();
            SquareDiamondControlPanel.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMulti], 1, 10));
            SquareDiamondControlPanel.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.DiamondMulti], 1, 10));

            // Stored under "SINGLEPLAYER-OLD", which is a separate key from "SINGLEPLAYER".
            // Requesting "SinglePlayer" therefore never selects this skin.
            AddSkin(new Skin("singleplayer-old", BlueMicroPatterns, SquareDiamondControlPanel, new List<PatternEnum>() { PatternEnum.ArrowWipeNorthToSouth }));
            #endregion

            #region singleplayer-fire

            // This skin has one micro pattern made of two building blocks, passed with 20. The
            // last three arguments of the first block (218,25,28) reappear as the second to fourth
            // arguments of the second block, which ends in three zeros. Most multi-block skins
            // below follow the same chaining.
            AddSkin(new Skin("singleplayer-fire",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(20,255,164,57,218,25,28) ,
                                new LEDMicroPatternBuildingBlock(60,218,25,28,0,0,0), 
                            }
                        ), 20)
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMedium], 1, 10)
                    }
                 ,new List<PatternEnum>(){ PatternEnum.ArrowWipeNorthToSouth }));
            #endregion

            #region singleplayer
            // This is the skin the constructor selects. Its two micro patterns use identical block
            // arguments except for the first argument of each block: 10 and 30 in one, 20 and 60
            // in the other. Its PatternEnum list names ArrowWipeSouthToNorth twice, and that list
            // is passed to the Skin as written.
            AddSkin(new Skin("singleplayer",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(10,0,192,255,19,82,210) ,
                                new LEDMicroPatternBuildingBlock(30,19,82,210,0,0,0), 
                            }
                        ), 20),

                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(20,0,192,255,19,82,210) ,
                                new LEDMicroPatternBuildingBlock(60,19,82,210,0,0,0), 
                            }
                        ), 20)

                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleLarge], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleMedium], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleSmall], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleMulti], 1, 10)
                    }
                 , new List<PatternEnum>() { PatternEnum.ArrowWipeSouthToNorth, PatternEnum.ArrowWipeSouthToNorth, 
                                             PatternEnum.WipeSouthToNorthSkipOne, PatternEnum.CrossWipeHorizontal }));
            #endregion

            #region cooperative
            // The BusyBar list pairs a medium square with a small bar, each passed with 1 and 10.
            List<WeightedShapeAndSpan> BusyBar = new List<WeightedShapeAndSpan>();
            BusyBar.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMedium], 1, 10));
            BusyBar.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarSmall], 1, 10));

            // Registered as "cooperative". It uses three single-Color micro patterns, each passed
            // with 40 and Color.Black and wrapped with 10, together with the BusyBar shapes and
            // four PatternEnum entries.
            AddSkin(new Skin("cooperative",
                new List<WeightedMicroPattern>()
                    {
                        new WeightedMicroPattern(LEDMicroPattern.Build(40, new Color(0, 255, 0), Color.Black), 10),
                        new WeightedMicroPattern(LEDMicroPattern.Build(40, new Color(81, 255, 52), Color.Black),10), 
                        new WeightedMicroPattern(LEDMicroPattern.Build(40, new Color(0, 255, 126), Color.Black),10)
                    }
                    , BusyBar
                    , new List<PatternEnum>() { PatternEnum.ArrowWipeEastToWest, PatternEnum.ArrowWipeWestToEast, 
                                                PatternEnum.WipeSouthToNorthSkipOne, PatternEnum.WipeSouthToNorth }));
            #endregion

            #region battle
            // These three red and orange Color values are each wrapped with 10 in the list used by
            // the "battle" skin.
            List<WeightedMicroPattern> BattleMicroPatterns = new List<WeightedMicroPattern>();
            BattleMicroPatterns.Add(new WeightedMicroPattern(LEDMicroPattern.Build(40, new Color(255, 0, 0), Color.Black), 10));
            BattleMicroPatterns.Add(new WeightedMicroPattern(LEDMicroPattern.Build(40, new Color(125, 0, 0), Color.Black), 10));
            BattleMicroPatterns.Add(new WeightedMicroPattern(LEDMicroPattern.Build(40, new Color(255, 72, 0), Color.Black), 10));

            List<WeightedShapeAndSpan> BattleControlPanelShapes = new List<WeightedShapeAndSpan>();
            BattleControlPanelShapes.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMulti], 1, 10));
            // The small bar here is passed 2 as its second argument. Every other
            // WeightedShapeAndSpan in BuildSkins passes 1.
            BattleControlPanelShapes.Add(new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarSmall], 2, 10));


            // Registered as "battle", with ArrowWipeNorthToSouth as its only pattern.
            AddSkin(new Skin("battle", BattleMicroPatterns, BattleControlPanelShapes, new List<PatternEnum>() { PatternEnum.ArrowWipeNorthToSouth }));
            #endregion

            #region Help
            // Registered as "help". It has one chained two-block micro pattern passed with 10, and
            // two square shapes. Its five-entry PatternEnum list names CrossWipeHorizontal three
            // times.
            AddSkin(new Skin("help",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(15,255,0,255,125,0,255) ,
                                new LEDMicroPatternBuildingBlock(25,125,0,255,0,0,0), 
                            }
                        ), 10)

                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMedium], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareSmall], 1, 10)
                    }
                 , new List<PatternEnum>() { PatternEnum.CrossWipeHorizontal, PatternEnum.CrossWipeHorizontal, 
                                             PatternEnum.CrossWipeHorizontal, PatternEnum.ArrowWipeEastToWest, PatternEnum.ArrowWipeWestToEast}));
            #endregion

            #region returnToArcade
            // Stored under "RETURNTOARCADE", while CurrentSkinName reports "returnToArcade". Its
            // first building block uses the same arguments as the first block of "level4" below;
            // only the first argument of the second block differs, 25 here and 30 there.
            AddSkin(new Skin("returnToArcade",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(10,255,255,0,0,255,0), 
                                new LEDMicroPatternBuildingBlock(25,0,255,0,0,0,0) 
                            }
                        ), 10)
                }
                ,new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.DiamondMedium], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.DiamondSmall], 1, 10)
                    }
                ,  new List<PatternEnum>() { PatternEnum.ArrowWipeNorthToSouth, PatternEnum.CrossWipeHorizontal, PatternEnum.WipeNorthToSouth }));
            #endregion

            #region battleCPU
            // Registered as "battleCPU". Its building block arguments match those of "highScores"
            // below, but each skin builds its own LEDMicroPattern. Changing one skin's blocks
            // therefore does not change the other's.
            AddSkin(new Skin("battleCPU",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(5,255,125,0,255,0,0), 
                                new LEDMicroPatternBuildingBlock(15,255,0,0,0,0,0) 
                            }
                        ), 10)
                }
                ,new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleLarge], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleMulti], 1, 10)
                    }
                , new List<PatternEnum>(){ PatternEnum.ZoomToCenter, PatternEnum.CrossWipeHorizontal, PatternEnum.CrossWipeVerticle }));
            #endregion

            #region highScores
            // Registered as "highScores". It shares block arguments with "battleCPU" but uses
            // large and medium squares and a different PatternEnum list.
            AddSkin(new Skin("highScores",
                new List<WeightedMicroPattern>()
                    {
                        new WeightedMicroPattern(
                            LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                                {
                                    new LEDMicroPatternBuildingBlock(5,255,125,0,255,0,0), 
                                    new LEDMicroPatternBuildingBlock(15,255,0,0,0,0,0) 
                                }
                            ), 10)
                    }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareLarge], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMedium], 1, 10)
                    }
                 , new List<PatternEnum>() { PatternEnum.ArrowWipeEastToWest, PatternEnum.ArrowWipeWestToEast, PatternEnum.CrossWipeHorizontal}));
            #endregion

            #region level2
            // This is the first of the single-block skins. Its only block ends in three zeros, and
            // it has a single large square entry.
            AddSkin(new Skin("level2",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(20,255,0,255,0,0,0) , 
                            }
                        ), 10)
                }
                , new List<WeightedShapeAndSpan>() { new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareLarge], 1, 10), }
                 , new List<PatternEnum>()
                    {
                        PatternEnum.ArrowWipeEastToWest, PatternEnum.ArrowWipeWestToEast,PatternEnum.ArrowWipeNorthToSouth
                    }));
            #endregion

            #region level3
            // Registered as "level3". It has a chained two-block micro pattern passed with 10,
            // three shape entries and ArrowWipeNorthToSouth as its only pattern.
            AddSkin(new Skin("level3",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(5,248,248,164,254,170,20) ,
                                new LEDMicroPatternBuildingBlock(15,254,170,20,0,0,0),  
                            }
                        ), 10)
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMulti], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareLarge], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMulti], 1, 10)
                    }
                 , new List<PatternEnum>()
                    {
                        PatternEnum.ArrowWipeNorthToSouth,
                    }));
            #endregion

            #region level4
            // Registered as "level4". It repeats the circle shape list and the PatternEnum list of
            // "singleplayer" exactly, including the repeated ArrowWipeSouthToNorth. Its micro
            // pattern chains from the arguments 255,255,0 to 0,255,0.
            AddSkin(new Skin("level4",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(10,255,255,0,0,255,0) ,
                                new LEDMicroPatternBuildingBlock(30,0,255,0,0,0,0), 
                            }
                        ), 20)
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleLarge], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleMedium], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleSmall], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleMulti], 1, 10)
                    }
                 , new List<PatternEnum>()
                    {
                        PatternEnum.ArrowWipeSouthToNorth, PatternEnum.ArrowWipeSouthToNorth, 
                        PatternEnum.WipeSouthToNorthSkipOne, PatternEnum.CrossWipeHorizontal
                    }));
            #endregion

            #region level5
            // This chain runs the other way from the others. The first block starts with three
            // zeros after its leading 40 and ends with 255,0,255, and the second block starts from
            // 255,0,255 and ends in zeros.
            AddSkin(new Skin("level5",
                new List<WeightedMicroPattern>()
                    {
                        new WeightedMicroPattern(
                            LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                                {
                                    new LEDMicroPatternBuildingBlock(40,0,0,0,255,0,255),
                                    new LEDMicroPatternBuildingBlock(10,255,0,255,0,0,0)
                                }
                            ), 20)
                    }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMedium], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.SquareMulti], 1, 10)
                    }
                 , new List<PatternEnum>()
                    {
                        PatternEnum.ArrowWipeNorthToSouth, PatternEnum.ArrowWipeNorthToSouth,
                        PatternEnum.WipeNorthToSouth, PatternEnum.CrossWipeHorizontal
                    }));
            #endregion

            #region level6
            // The two micro patterns here are each a single block and differ only in their first
            // argument, 10 and 40. The trailing commas inside these collection initializers are
            // allowed by C# and add no extra entries.
            AddSkin(new Skin("level6",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(10,255,125,0,0,0,0) ,
                                
                            }
                        ), 20),

                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(40,255,125,0,0,0,0) ,
                            }
                        ), 20),
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleMedium], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.CircleMulti], 1, 10),
                    }
                 , new List<PatternEnum>() { PatternEnum.CrossWipeHorizontal, PatternEnum.WipeEastToWest, 
                                             PatternEnum.WipeWestToEast, PatternEnum.ZoomToCenter}));
            #endregion

            #region level7
            // Registered as "level7". This skin and "level8" to "level10" below share the same
            // three bar shapes and the same CrossWipeVerticle and ZoomToCenter pattern list.
            AddSkin(new Skin("level7",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(30,0,0,255,0,0,0)
                            }
                        ), 20)
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMulti], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarSmall], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMedium], 1, 10)
                    }
                 , new List<PatternEnum>() { PatternEnum.CrossWipeVerticle, PatternEnum.ZoomToCenter }));
            #endregion

            #region level8
            // Registered as "level8". It differs from "level7" only in the second to fourth
            // arguments of its single block.
            AddSkin(new Skin("level8",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(30,255,0,0,0,0,0)
                            }
                        ), 20)
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMulti], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarSmall], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMedium], 1, 10)
                    }
                 , new List<PatternEnum>() { PatternEnum.CrossWipeVerticle, PatternEnum.ZoomToCenter }));
            #endregion

            #region level9
            // Registered as "level9". It is built the same way as "level7" and "level8", with its
            // own second to fourth block arguments.
            AddSkin(new Skin("level9",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(30,0,255,0,0,0,0)
                            }
                        ), 20)
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMulti], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarSmall], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMedium], 1, 10)
                    }
                 , new List<PatternEnum>() { PatternEnum.CrossWipeVerticle, PatternEnum.ZoomToCenter }));
            #endregion

            #region level10
            // This is the last skin added. Like "level7" to "level9", it differs only in its
            // block's second to fourth arguments. Because of the ToUpper key, it is reachable as
            // "LEVEL10" or "level10".
            AddSkin(new Skin("level10",
                new List<WeightedMicroPattern>()
                {
                    new WeightedMicroPattern(
                        LEDMicroPattern.Build(new List<LEDMicroPatternBuildingBlock>()
                            {
                                new LEDMicroPatternBuildingBlock(30,0,192,255,0,0,0)
                            }
                        ), 20) 
                }
                , new List<WeightedShapeAndSpan>()
                    {
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMulti], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarSmall], 1, 10),
                        new WeightedShapeAndSpan(LEDShapeDictionary.Instance.Shapes[LEDShape.Shape.BarMedium], 1, 10)
                    }
                 , new List<PatternEnum>() { PatternEnum.CrossWipeVerticle, PatternEnum.ZoomToCenter }));
            #endregion
        }
    }
}
