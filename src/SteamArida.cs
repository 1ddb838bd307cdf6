/*
 * Counts gameplay milestones in static fields and unlocks the matching Steam achievement when a
 * counter reaches its threshold. Every public static Add/Got method goes through the single
 * Instance that Start sets, calling TestAchievement. TestAchievement marks the local table entry,
 * calls SetAchievement, then StoreStats. OnEnable registers the Steam callbacks and requests the
 * user's stats, and OnUserStatsReceived then fills the Achievements table with each unlock state
 * and display text. Hoe, knife and bench progress is also written through SaveLoadManager so a
 * continued game can read it back.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
public class SteamArida : MonoBehaviour
{

    #region   GLOBALS  
    /// <summary>
    /// Set in Start; any static method below that reaches TestAchievement before Start has run
    /// dereferences null and throws a NullReferenceException.
    /// </summary>
    public static SteamArida Instance = null;

    //metricas
    private static int cacimbasOpen = 0;
    /// <summary>
    /// Compared with &gt;=, so the third opening unlocks OPEN_ALL_CACIMBAS and every later opening
    /// calls TestAchievement again.
    /// </summary>
    private const int totalCacimbas = 3;

    private static int steppedExcrement = 0;
    private const int totalSteppedExcrement = 10;

    private static int hurtCactus = 0;
    private const int totalHurtCactus = 10;

    //chapeção
    private static int hoesUsed = 0;
    /// <summary>
    /// Distinct sources already counted for the hoe; AddHoeUse checks it so each source string adds
    /// to hoesUsed only once.
    /// </summary>
    private static List<string> hoe_uses_list = new List<string>();
    /// <summary>
    /// Three distinct sources unlock HOE_ON_FIRE, matching the three hoe tags below.
    /// </summary>
    private static int totalHoeUses = 3;
    /// <summary>
    /// Tags callers pass to AddHoeUse; any other string is accepted as well and counts toward the
    /// same total.
    /// </summary>
    public const string jerimum_hoe_use = "JERIMUM";
    public const string mandioca_hoe_use = "MANDIOCA";
    public const string cacimba_hoe_use = "CACIMBA";

    //facão
    private static int knifes_used = 0;
    private static List<string> knife_uses_list = new List<string>();
    /// <summary>
    /// Six distinct sources unlock KNIFE_ON_FIRE, matching the six knife tags below.
    /// </summary>
    private static int knife_uses = 6;
    public const string milho_knife_use = "MILHO";
    public const string mandacaru_knife_use = "MANDACARU";
    public const string coroa_knife_use = "COROA";
    public const string feijao_knife_use = "FEIJAO";
    public const string catingueira_knife_use = "CATINGUEIRA";
    public const string canastra_knife_use = "CANASTRA";

    //cacuás
    private static int cacuasOpened = 0;
    /// <summary>
    /// Not a fixed number: AddCacuaNumber grows it as each cacuá registers, and AddCacuaOpened
    /// compares against it.
    /// </summary>
    private static int totalCacuas = 0;

    //canastras
    private static int canastraOpened = 0;


    //bancos	
    private static int benches_before = 0;
    private static int number_of_benches_before = 3;
    /// <summary>
    /// Bench names already counted before death; AddBenchBefore uses it to count each name once.
    /// </summary>
    private static List<string> benches_before_already_used = new List<string>();

    private static int benches_after = 0;
    private static int number_of_benches_after = 3;
    /// <summary>
    /// Separate set for after death, so the same bench name can count once in each phase.
    /// </summary>
    private static List<string> benches_after_already_used = new List<string>();

    //carne
    private static bool meatEaten = false;

    //observáveis
    private static int totalObservables = 15;
    /// <summary>
    /// Its Count is the progress value itself; unlike hoes and knives there is no separate counter
    /// and nothing is saved.
    /// </summary>
    private static List<string> observableUsed = new List<string>();

    #endregion


    #region STEAM 
    /// <summary>
    /// Callback handles are held in fields so they stay referenced while the component lives; each
    /// routes to the matching On... method below.
    /// </summary>
    protected Steamworks.CallResult<Steamworks.NumberOfCurrentPlayers_t> m_NumberOfCurrentPlayers;
    protected Steamworks.Callback<Steamworks.UserStatsReceived_t> m_UserStatsReceived;
    protected Steamworks.Callback<Steamworks.UserStatsStored_t> m_UserStatsStored;
    protected Steamworks.Callback<Steamworks.UserAchievementStored_t> m_UserAchievementStored;
    protected Steamworks.Callback<Steamworks.GameOverlayActivated_t> m_OverlayCallback;

    /// <summary>
    /// Each stats callback compares this with m_nGameID and ignores results for any other app ID.
    /// </summary>
    private Steamworks.CGameID m_GameID;

    private string m_userName;

    /// <summary>
    /// Steam's current game language for this app, read once in OnEnable.
    /// </summary>
    public static string Language;


    #region MODEL RELATED TO USER   



    /// <summary>
    /// Member names are also the Steam API names: the code passes achievementID.ToString() to
    /// SteamUserStats, so renaming a member changes which Steam achievement it targets.
    /// </summary>
    public enum AridaAchievement
    {
        //mecanicas
        OPEN_ALL_CACIMBAS,
        STEP_10_EXCREMENTS,
        HURT_10_CACTUS,
        MILK_COW,

        //colecionaveis
        ARRIVE_VILLAGE,
        DISCOVER_DEATH_VALLEY,
        HOE_ON_FIRE,
        KNIFE_ON_FIRE,
        CACUA_COLLECTOR,
        GET_HOOD,
        BANNERS_INTERACTION,
        CANASTRA_1,
        CANASTRA_8,
        CANASTRA_ALL,
        SEATS_BEFORE_DEATH,
        SEATS_AFTER_DEATH,
        TRAP_USE,

        //endings
        GAME_COMPLETE,
        GAME_COMPLETE_VEGAN,

        //observáveis
        OBSERVABLE_OBJECTS_ALL,
        MOUNTAIN,
        TIAO_GRAVE,

        CREDITS

    };

    /// <summary>
    /// Local mirror of one Steam achievement; achieved is set on unlock and overwritten from Steam
    /// in OnUserStatsReceived.
    /// </summary>
    private class Achievement
    {
        public AridaAchievement achievementID;
        public string name;
        public string description;
        public bool achieved;

        /// <summary>
        /// Creates an Steam Achievement.
        /// </summary>
        /// <param name="achievement"></param>
        /// <param name="name">Name of achievement</param>
        /// <param name="desc">Description of achievement</param>
        public Achievement(AridaAchievement achievementID, string name, string desc = "")
        {
            this.achievementID = achievementID;
            this.name = name;
            this.description = desc;
            this.achieved = false;
        }
    }

    /// <summary>
    /// Store all achievments. The iD and name of achievments should be the same of Steam.
    /// </summary>
    private readonly Achievement[] Achievements = {
											new Achievement( AridaAchievement.OPEN_ALL_CACIMBAS, "OPEN_ALL_CACIMBAS", string.Empty),
                                    new Achievement( AridaAchievement.STEP_10_EXCREMENTS, "STEP_10_EXCREMENTS", string.Empty),
                                    new Achievement( AridaAchievement.HURT_10_CACTUS, "HURT_10_CACTUS", string.Empty),
                                    new Achievement( AridaAchievement.MILK_COW, "MILK_COW", string.Empty),
                                    new Achievement( AridaAchievement.ARRIVE_VILLAGE, "ARRIVE_VILLAGE",string.Empty),
                                    new Achievement( AridaAchievement.DISCOVER_DEATH_VALLEY, "DISCOVER_DEATH_VALLEY",string.Empty),
                                    new Achievement( AridaAchievement.HOE_ON_FIRE, "HOE_ON_FIRE", string.Empty),
                                    new Achievement( AridaAchievement.KNIFE_ON_FIRE, "KNIFE_ON_FIRE", string.Empty),
                                    new Achievement( AridaAchievement.CACUA_COLLECTOR, "CACUA_COLLECTOR",string.Empty),
                                    new Achievement( AridaAchievement.GET_HOOD, "GET_HOOD", string.Empty),
                                    new Achievement( AridaAchievement.BANNERS_INTERACTION, "BANNERS_INTERACTION", string.Empty),
                                    new Achievement( AridaAchievement.CANASTRA_1, "CANASTRA_1", string.Empty),
                                    new Achievement( AridaAchievement.CANASTRA_8, "CANASTRA_8", string.Empty),
                                    new Achievement( AridaAchievement.CANASTRA_ALL, "CANASTRA_ALL", string.Empty),
                                    new Achievement( AridaAchievement.SEATS_BEFORE_DEATH, "SEATS_BEFORE_DEATH", string.Empty),
                                    new Achievement( AridaAchievement.SEATS_AFTER_DEATH, "SEATS_AFTER_DEATH", string.Empty),
                                    new Achievement( AridaAchievement.TRAP_USE, "TRAP_USE", string.Empty),
                                    new Achievement( AridaAchievement.GAME_COMPLETE, "GAME_COMPLETE", string.Empty),
                                    new Achievement( AridaAchievement.GAME_COMPLETE_VEGAN, "GAME_COMPLETE_VEGAN", string.Empty),
                                    new Achievement( AridaAchievement.OBSERVABLE_OBJECTS_ALL, "OBSERVABLE_OBJECTS_ALL", string.Empty),
                                    new Achievement( AridaAchievement.MOUNTAIN, "MOUNTAIN", string.Empty),
                                    new Achievement( AridaAchievement.TIAO_GRAVE, "TIAO_GRAVE", string.Empty),
                                    new Achievement( AridaAchievement.CREDITS, "CREDITS", string.Empty)
										  };
    #endregion


    #endregion

    //Execute logo no início
    void OnEnable()
    {

        // Runs before Start. It registers the callbacks before RequestCurrentStats, so the
        // UserStatsReceived reply reaches OnUserStatsReceived.
        m_GameID = new Steamworks.CGameID(Steamworks.SteamUtils.GetAppID());
        m_userName = Steamworks.SteamFriends.GetPersonaName();


        m_NumberOfCurrentPlayers = Steamworks.CallResult<Steamworks.NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
        m_UserStatsReceived = Steamworks.Callback<Steamworks.UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Steamworks.Callback<Steamworks.UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Steamworks.Callback<Steamworks.UserAchievementStored_t>.Create(OnAchievementStored);
        m_OverlayCallback = Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Create(OnOverlayCallback);

        //Pedir pra pegar os dados do Steam
        Steamworks.SteamUserStats.RequestCurrentStats();
        GameEvents.OnLoadSave += ResetMetricts;

        Language = Steamworks.SteamApps.GetCurrentGameLanguage();
    }

    /// <summary>
    /// Publishes Instance for the static methods. In the editor it also wipes every achievement on
    /// Steam so they can be earned again while testing. The language load runs whether or not Steam
    /// started.
    /// </summary>
    void Start()
    {
        //Pega instância caso eu queira dar referência fora
        Instance = this;


        //Verificar se realmente está pegando o jogo 
        if (SteamManager.Initialized)
        {

            Debug.Log("STEAM INICIADO! Usuário: " + m_userName);

            //Caso seja editor:
            if (Application.isEditor)
            {
                //Limpar as Achievment
                ClearAchievements();
            }

        }
        else Debug.Log("STEAM NÃO INICIADO!");

        //Já atualiza, se for chamado outra vez no achievments abaixo o update das informações não catam a pestana
        SaveLoadManager.LoadLanguage();
    }


    #region ACHIEVMENTS INTO THE GAME


    #region MECHANIC
    #region OPEN_ALL_CACIMBAS


    /// <summary>
    /// No upper bound on the counter; from the third call on, each call reaches TestAchievement and
    /// StoreStats again.
    /// </summary>
    public static void AddCacimbasOpen()
    {
        cacimbasOpen++;

        if (cacimbasOpen >= totalCacimbas)
        {
            Instance.TestAchievement(AridaAchievement.OPEN_ALL_CACIMBAS);
        }
    }

    private static void ResetCacimbasOpen()
    {
        cacimbasOpen = 0;
    }
    #endregion

    #region STEP_10_EXCREMENTS

    /// <summary>
    /// Same pattern with a threshold of 10: calls 1 to 9 only count, and call 10 and every later
    /// call unlock.
    /// </summary>
    public static void AddSteppedExcrement()
    {
        steppedExcrement++;

        if (steppedExcrement >= totalSteppedExcrement)
        {
            Instance.TestAchievement(AridaAchievement.STEP_10_EXCREMENTS);
        }
    }

    private static void ResetSteppedExcrement()
    {
        steppedExcrement = 0;
    }

    #endregion

    #region HURT_10_CACTUS

    /// <summary>
    /// Same pattern as AddSteppedExcrement: the tenth and later calls unlock HURT_10_CACTUS.
    /// </summary>
    public static void AddHurtCactus()
    {
        hurtCactus++;

        if (hurtCactus >= totalHurtCactus)
        {
            Instance.TestAchievement(AridaAchievement.HURT_10_CACTUS);
        }
    }

    private static void ResetHurtCactus()
    {
        hurtCactus = 0;
    }

    #endregion

    #region MILK_COW

    /// <summary>
    /// One-shot milestones like this have no counter and unlock on the first call.
    /// </summary>
    public static void GotMilk()
    {
        Instance.TestAchievement(AridaAchievement.MILK_COW);
    }


    #endregion

    #endregion


    #region COLLECTIBLES

    #region HOE_ON_FIRE


    /// <summary>
    /// Clears, then reloads: a continued save gets its count and list back from SaveLoadManager,
    /// and a new game stays empty.
    /// </summary>
    private static void ResetHoeUses()
    {
        hoesUsed = 0;
        hoe_uses_list = new List<string>();

        LoadHoeUses();
    }

    /// <summary>
    /// LoadHoeUses reads back under the same key string, so the key must match in both methods or
    /// the count is lost.
    /// </summary>
    private static void SaveHoeUses()
    {
        SaveLoadManager.SetInt("hoe_on_fire", hoesUsed);
        SaveLoadManager.SetHoeInteractions(hoe_uses_list);
    }

    private static void LoadHoeUses()
    {
        // For a new game the stored values are skipped and whatever is in memory is kept.
        if (SaveLoadManager.IsCurrentGameNew()) return;
        hoesUsed = SaveLoadManager.GetInt("hoe_on_fire");
        hoe_uses_list = SaveLoadManager.GetHoeInteractions();
    }

    /// <summary>
    /// Repeated sources are ignored, and each new one is saved at once, so progress survives
    /// quitting before the threshold. Example: JERIMUM, CACIMBA, JERIMUM, MANDIOCA gives counts 1,
    /// 2, 2, 3, and the fourth call unlocks HOE_ON_FIRE.
    /// </summary>
    public static void AddHoeUse(string from)
    {

        Debug.Log("adding hoe use from " + from);

        if (!hoe_uses_list.Contains(from))
        {
            hoe_uses_list.Add(from);
            hoesUsed++;
            SaveHoeUses();
            if (hoesUsed >= totalHoeUses)
            {
                Instance.TestAchievement(AridaAchievement.HOE_ON_FIRE);
                Debug.Log("alcancou HOE_ON_FIRE");
            }
        }

        Debug.Log("Hoe uses list " + hoe_uses_list);

    }
    #endregion

    #region KNIFE_ON_FIRE

    /// <summary>
    /// Same clear-then-reload order as ResetHoeUses, using the knife key and list.
    /// </summary>
    private static void ResetKnifeUses()
    {
        knifes_used = 0;
        knife_uses_list = new List<string>();

        LoadKnifeUses();
    }

    private static void SaveKnifeUses()
    {
        SaveLoadManager.SetInt("knife_on_fire", knifes_used);
        SaveLoadManager.SetKnifeInteractions(knife_uses_list);
    }

    private static void LoadKnifeUses()
    {
        if (SaveLoadManager.IsCurrentGameNew()) return;
        knifes_used = SaveLoadManager.GetInt("knife_on_fire");
        knife_uses_list = SaveLoadManager.GetKnifeInteractions();
    }

    /// <summary>
    /// Same distinct-source rule as AddHoeUse; the sixth new source unlocks KNIFE_ON_FIRE.
    /// </summary>
    public static void AddKnifeUse(string from)
    {
        if (!knife_uses_list.Contains(from))
        {
            knife_uses_list.Add(from);
            knifes_used++;
            SaveKnifeUses();
            if (knifes_used >= knife_uses)
            {
                Instance.TestAchievement(AridaAchievement.KNIFE_ON_FIRE);
            }
        }
    }
    #endregion

    #region CACUA_COLLECTOR

    /// <summary>
    /// Each cacuá must register here before any is opened: with 0 registered, the first opening
    /// already meets cacuasOpened &gt;= totalCacuas.
    /// </summary>
    public static void AddCacuaNumber()
    {
        totalCacuas++;
    }

    /// <summary>
    /// Openings are not deduplicated by source. Example: three registered, openings 1 and 2 only
    /// count, and the third unlocks CACUA_COLLECTOR.
    /// </summary>
    public static void AddCacuaOpened()
    {
        Debug.Log("adding cacua oponed");
        cacuasOpened++;
        if (cacuasOpened >= totalCacuas)
        {
            Instance.TestAchievement(AridaAchievement.CACUA_COLLECTOR);
            Debug.Log("alcancou CACUA_COLLECTOR");
        }
    }

    /// <summary>
    /// Clears the total as well, so containers have to register again after a reset.
    /// </summary>
    private static void ResetCacuas()
    {
        cacuasOpened = 0;
        totalCacuas = 0;
    }

    #endregion

    #region GET_HOOD

    //quando pega a veste com a veveu
    public static void GotVeil()
    {
        Instance.TestAchievement(AridaAchievement.GET_HOOD);
    }


    #endregion

    #region BANNERS_INTERACTION


    //quando coleta a última bandeira
    public static void GotLastBanner()
    {
        Instance.TestAchievement(AridaAchievement.BANNERS_INTERACTION);
    }

    #endregion

    #region CANASTRAS

    /// <summary>
    /// Only exact counts unlock: the 1st, 8th and 16th openings trigger CANASTRA_1, CANASTRA_8 and
    /// CANASTRA_ALL. Every other count, including 17 and above, does nothing. The counter lives in
    /// memory only.
    /// </summary>
    public static void OpenCanastra()
    {

        canastraOpened++;

        switch (canastraOpened)
        {
            case 1:
                Instance.TestAchievement(AridaAchievement.CANASTRA_1);
                break;

            case 8:
                Instance.TestAchievement(AridaAchievement.CANASTRA_8);
                break;

            case 16:
                Instance.TestAchievement(AridaAchievement.CANASTRA_ALL);
                break;

            default:
                break;
        }
    }

    #endregion

    /// <summary>
    /// Clears both bench phases, then reloads them from the save unless the game is new.
    /// </summary>
    private static void ResetBenches()
    {
        benches_before = 0;
        benches_before_already_used = new List<string>();
        benches_after = 0;
        benches_after_already_used = new List<string>();

        LoadBenches();

    }

    /// <summary>
    /// LoadBenches reads the same key strings, spelling included, so a key changed here must change
    /// there too.
    /// </summary>
    private static void SaveBenches()
    {
        SaveLoadManager.SetInt("benches_before", benches_before);
        SaveLoadManager.SetBenchesBefore(benches_before_already_used);

        SaveLoadManager.SetInt("beches_after", benches_after);
        SaveLoadManager.SetBenchesAfter(benches_after_already_used);
    }

    private static void LoadBenches()
    {
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            benches_before = SaveLoadManager.GetInt("benches_before");
            benches_before_already_used = SaveLoadManager.GetBenchesBefore();
            benches_after = SaveLoadManager.GetInt("beches_after");
            benches_after_already_used = SaveLoadManager.GetBenchesAfter();

        }
    }

    #region SEATS_BEFORE_DEATH


    /// <summary>
    /// Each bench name counts once, and the third distinct name unlocks SEATS_BEFORE_DEATH. Unlike
    /// AddHoeUse, it saves even when the bench was already counted.
    /// </summary>
    public static void AddBenchBefore(string from)
    {
        Debug.Log("adding bench before");
        if (!benches_before_already_used.Contains(from))
        {
            benches_before++;
            benches_before_already_used.Add(from);
            if (benches_before >= number_of_benches_before)
            {
                Instance.TestAchievement(AridaAchievement.SEATS_BEFORE_DEATH);
                Debug.Log("alcancou BENCHES_BEFORE");
            }

        }


        SaveBenches();
    }

    #endregion

    #region SEATS_AFTER_DEATH

    /// <summary>
    /// Mirror of AddBenchBefore over the after-death list and counter.
    /// </summary>
    public static void AddBenchesAfter(string from)
    {
        Debug.Log("adding bench after");
        if (!benches_after_already_used.Contains(from))
        {
            benches_after++;
            benches_after_already_used.Add(from);
            if (benches_after >= number_of_benches_after)
            {
                Instance.TestAchievement(AridaAchievement.SEATS_AFTER_DEATH);
                Debug.Log("alcancou BENCHES_AFTER");
            }

        }
        SaveBenches();

    }
    #endregion

    #region TRAP_USE

    //Caso a armadilha do NILDO funcione -- EVENTO DA ARMADILHA
    public static void TrapWorked()
    {
        Instance.TestAchievement(AridaAchievement.TRAP_USE);
    }
    #endregion


    #endregion


    #region ENDINGS
    /// <summary>
    /// The flag only ever becomes true and is not saved, so it covers just the current process.
    /// </summary>
    public static void EatMeat()
    {
        meatEaten = true;
    }

    /// <summary>
    /// Unlocks exactly one ending: GAME_COMPLETE if EatMeat was called at any point before,
    /// otherwise GAME_COMPLETE_VEGAN.
    /// </summary>
    public static void GameCompleteAchievment()
    {

        if (meatEaten)
        {
            Instance.TestAchievement(AridaAchievement.GAME_COMPLETE);
        }
        else
        {
            Instance.TestAchievement(AridaAchievement.GAME_COMPLETE_VEGAN);
        }

    }

    #endregion

    #region OBSERVABLES

    /// <summary>
    /// Deduplicates by name, so the 15th distinct name unlocks OBSERVABLE_OBJECTS_ALL and repeats
    /// never add progress.
    /// </summary>
    public static void AddObservableUse(string observableName)
    {

        if (!observableUsed.Contains(observableName))
        {
            observableUsed.Add(observableName);
            if (observableUsed.Count >= totalObservables)
            {
                Instance.TestAchievement(AridaAchievement.OBSERVABLE_OBJECTS_ALL);

            }
        }


    }

    //Caso faça a interação do tiao na cena final
    public static void GraveInteraction()
    {
        Instance.TestAchievement(AridaAchievement.TIAO_GRAVE);

    }

    #endregion

    //reset all achievments metrics
    public static void ResetMetricts()
    {
        ResetCacimbasOpen(); ResetSteppedExcrement(); ResetHurtCactus(); ResetHoeUses(); ResetKnifeUses(); ResetCacuas(); ResetBenches();
    }
    #endregion


    #region STEAM_FUCKING_CODE

    #region   LOGIC INSIDE THE CODE



    //Desbloquear uma achievement
    private void UnlockAchievement(Achievement achievement)
    {
        // The local flag is set first, so it stays true even if the Steam call throws and is
        // caught. SetAchievement alone does not upload; the StoreStats call in TestAchievement
        // does that.
        achievement.achieved = true;

        try { Steamworks.SteamUserStats.SetAchievement(achievement.achievementID.ToString()); }
        catch { print("[SteamArida]: Failed to store steam Achievment."); }


    }

    //Pegar todas Achievement e atualizar as informações
    private void UpdateAchievmentsStatus()
    {
        // Copies the out value into each entry whatever GetAchievement returns.
        bool b = false;
        for (int i = 0; i < Achievements.Length; i++)
        {
            Steamworks.SteamUserStats.GetAchievement(Achievements[i].achievementID.ToString(), out b);
            Achievements[i].achieved = b;
        }
    }

    /// <summary>
    /// Clears every achievement in the table on Steam, then stores the change; Start calls it only
    /// in the editor.
    /// </summary>
    private void ClearAchievements()
    {
        print("************** CLEAN ON STEAM ACHIEVMENTS **************");
        for (int i = 0; i < Achievements.Length; i++)
        {
            Steamworks.SteamUserStats.ClearAchievement(Achievements[i].achievementID.ToString());
        }

        if (!Steamworks.SteamUserStats.StoreStats()) print("Fail to Store Stats");
    }

    //testar caso up UP
    public void TestAchievement(AridaAchievement achievement)
    {
        // Linear search by enum value; the first match is unlocked and the loop stops. StoreStats
        // runs even when nothing matched. Its result is printed, and exceptions, such as Steam not
        // running, are caught and logged.
        for (int i = 0; i < Achievements.Length; i++)
        {
            if (Achievements[i].achievementID == achievement)
            {
                UnlockAchievement(Achievements[i]);
                break;
            }
        }

        try { print("STORE STATS: " + Steamworks.SteamUserStats.StoreStats()); }
        catch { print("[SteamArida]: Steam fechada, tá bagunçando é ? =("); }
    }

    #endregion

    #region Callbacks Steam

    //Can see that in documentation:  https://partner.steamgames.com/doc/features/achievements/ach_guide
    private void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
    {
        // m_bSuccess is a byte flag, so any value but 1, or an I/O failure, is reported as an
        // error.
        if (pCallback.m_bSuccess != 1 || bIOFailure)
        {
            Debug.Log("There was an error retrieving the NumberOfCurrentPlayers.");
        }
        else
        {
            Debug.Log("The number of players playing your game: " + pCallback.m_cPlayers);
        }
    }
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;

        // Only replies for this app are used. Each achievement's unlock state is written straight
        // into its achieved field, and its name and description are replaced with Steam's display
        // text.
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                foreach (Achievement achievement in Achievements)
                {
                    // When GetAchievement returns false the API name is unknown to Steam; the name
                    // and description then stay as set in the table.
                    bool ret = Steamworks.SteamUserStats.GetAchievement(achievement.achievementID.ToString(), out achievement.achieved);
                    if (ret)
                    {
                        achievement.name = SteamUserStats.GetAchievementDisplayAttribute(achievement.achievementID.ToString(), "name");
                        achievement.description = SteamUserStats.GetAchievementDisplayAttribute(achievement.achievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement.achievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }

    }
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("StoreStats - success");
            }
            else if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
            {
                Debug.Log("StoreStats - some failed to validate");
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                // Builds an OK result for this app by hand, so OnUserStatsReceived re-reads every
                // achievement. Both fields must be set, or that method ignores the call.
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // m_nMaxProgress 0 marks a full unlock; a nonzero value is a progress notice carrying
            // current and max counts.
            if (pCallback.m_nMaxProgress == 0)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    private void OnOverlayCallback(GameOverlayActivated_t callback)
    {
        // Sets timeScale to 0 while the Steam overlay is open and to 1 when it closes, replacing
        // any other timeScale set before.
        Time.timeScale = (callback.m_bActive == 1) ? 0 : 1;
    }
    #endregion
    #endregion
}
