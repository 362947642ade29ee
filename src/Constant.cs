/// <summary>
/// Shared string constants for the program: location and character names, resource paths, profile
/// and Yarn variable keys, key-building prefixes and suffixes, command words, item type names and
/// scene suffixes. Yarn variable keys all begin with "$", matching YarnKeyPrefix, because Yarn
/// variables are named that way. Other classes compare against some of these values as literals, so
/// changing a value here does not update those literals.
/// </summary>
public class Constant
{
    //Dynamic Level Selector Parameters
    public const string Operator = "Operator";
    /// <summary>
    /// Location names; Office and Construction also appear as parts of literal keys and scene names
    /// elsewhere.
    /// </summary>
    public const string Office = "Office";
    public const string Carpenter = "Carpenter";
    public const string Mason = "Mason";
    public const string Laborer = "Laborer";
    public const string Trailer = "Trailer";
    public const string Construction = "Construction";

    /// <summary>
    /// Character names used in key and node names; a ConversationTracker case matches the
    /// GameObject name against the same kind of string.
    /// </summary>
    public const string Morgan = "Morgan";
    public const string Shannon = "Shannon";
    public const string Danny = "Danny";
    public const string Elliott = "Elliott";
    public const string Computer = "Computer";
    public const string Jan = "Jan";
    public const string Lisa = "Lisa";
    public const string Fred = "Fred";
    public const string Maria = "Maria";
    public const string John = "John";
    public const string Manuel = "Manuel";
    public const string Val = "Val";

    public const string Jordan = "Jordan";
    public const string Robin = "Robin";
    public const string Casey = "Casey";
    public const string Sydney = "Sydney";
    public const string Marley = "Marley";
    public const string Jamie = "Jamie";
    public const string Quinn = "Quinn";
    public const string Riley = "Riley";
    public const string Ronny = "Ronny";
    public const string Taylor = "Taylor";

    /// <summary>
    /// Data_File_Path is a Resources path without extension, as Data.Load passes it to
    /// Resources.Load.
    /// </summary>
    public const string Profile_File_Name = "profile.json";
    public const string Data_File_Path = "Data/data";
    public const string Sprites_Folder_Path = "Sprites/";
    

    //Yarn Variables
    public const string IsNonInteractiveIntroductionDoneKey = "$IsNonInteractiveIntroductionDone";
    /// <summary>
    /// Boolean progress flags stored in the profile. CarSceneController treats a missing
    /// IsIntroductionDoneKey as not done.
    /// </summary>
    public const string IsIntroductionDoneKey = "$IsIntroductionDone";
    public const string IsJackieDoneKey = "$IsJackieDone";

    public const string IsOperatorCompleteKey = "$IsOperatorComplete";
    public const string IsLaborerCompleteKey = "$IsLaborerComplete";
    public const string IsCarpenterCompleteKey = "$IsCarpenterComplete";
    public const string IsMasonCompleteKey = "$IsMasonComplete";

    /// <summary>
    /// Per-character completion flags; ConversationTracker reads these same keys as string
    /// literals.
    /// </summary>
    public const string IsJohnCompleteKey = "$IsJohnComplete";
    public const string IsManuelCompleteKey = "$IsManuelComplete";
    public const string IsFredCompleteKey = "$IsFredComplete";
    public const string IsMariaCompleteKey = "$IsMariaComplete";
    public const string IsLisaCompleteKey = "$IsLisaComplete";
    public const string IsJanCompleteKey = "$IsJanComplete";

    public const string OnlyJanLeftKey = "$OnlyJanLeft";

    public const string TrailerJanVisitedOnceKey = "$TrailerJanVisitedOnce";
    public const string SawEndGamePopupOnceKey = "$SawEndGamePopupOnce";

    /// <summary>
    /// StartNodeKey is the node a dialogue begins at. NextSceneKey, when present and non-empty, is
    /// the scene DialogueUIController loads after a dialogue ends.
    /// </summary>
    public const string StartNodeKey = "$StartNode";
    public const string NextSceneKey = "$NextScene";

    public const string LocationKey = "$Location";
    public const string LastVisitedLocationKey = "$LastVisitedLocation";
    public const string CharacterKey = "$Character";

    public const string OnePracticeTestTakenKey = "$OnePracticeTestTaken";

    public const string AllConversationCompleteKey = "$AllConversationComplete";

    /// <summary>
    /// Pieces for building per-location or per-character keys. YarnKeyPrefix, Office, a character
    /// name and ConversationSuffix joined in order give a key of the same form as the one
    /// CorrectOrderController reads literally.
    /// </summary>
    public const string YarnKeyPrefix = "$";
    public const string ConversationSuffix = "Conversation";
    public const string NewConversationSuffix = "NewConversation";
    public const string UnlockGameSuffix = "UnlockGame";
    public const string UnlockVideoSuffix = "UnlockVideo";
    public const string LocationVisiteddSuffix = "Visited";

    public const string PuzzleNumberSequencesSuffix = "ConvertingMeasurements";
    public const string PuzzleArithmeticComputationSuffix = "ArithmeticComputation";
    public const string PuzzleConversionsSuffix = "Conversions";
    public const string PuzzlePerimeterAndAreaSuffix = "PerimeterAndArea";
    public const string PuzzleArithmeticReasoningSuffix = "ArithmeticReasoning";
    public const string PuzzleMechanicalComprehensionSuffix = "MechanicalComprehension";
    public const string PuzzleGeometrySuffix = "Geometry";
    public const string PuzzleAllTogetherNowSuffix = "AllTogetherNow";

    /// <summary>
    /// First segment of a pipe-separated Yarn command. DialogueUIController compares the first
    /// segment with "bubble" and the second with "left" or "right", the same strings as
    /// BubbleCommand, LeftBubble and RightBubble.
    /// </summary>
    public const string ProfileCommand = "profile";
    public const string UICommand = "ui";
    public const string SceneCommand = "scene";
    public const string AnimationCommand = "anim";
    public const string BubbleCommand = "bubble";
    public const string ModelCommand = "model";

    /// <summary>
    /// Type names that Data.GetItem switches on to pick its applications, games or informations
    /// list.
    /// </summary>
    public const string ProfileApplication = "application";
    public const string ProfileGame = "game";
    public const string ProfileInformation = "information";

    public const string LeftBubble = "left";
    public const string RightBubble = "right";

    /// <summary>
    /// Suffixes for scene names.
    /// </summary>
    public const string MapSceneSuffix = "Map";
    public const string DialogueSceneSuffix = "Dialogue";
}
