/*
 * Keeps app settings, score progression and the saved state of the current island in one
 * singleton, and drives island loading. On Awake the first instance reads Settings.dat and
 * Score.dat, applies the settings to the cursor, screenshake and audio mixer, then starts the
 * LoadIland coroutine. That coroutine rebuilds the island from LastGameData.dat, or from a fresh
 * seed, by handing each saved sub-state to its scene controller in a fixed order. Score changes go
 * through AddScore, which recomputes level thresholds and pushes the numbers to the UI together
 * with the current level's key conditions. Island transitions change the score, put a seed and Id
 * on lastGameData and rerun LoadIland without reading the file, while SaveData writes all three
 * files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using static CompleteProject.GlobalConst;
using CompleteProject;

/// <summary>
/// В данном контроллере будут храниться настройки приложения
/// И данные о текущем терраине.
/// В том чпсле:
///  - текущие данные об очках
///  - выбранный язык
/// </summary>
[DefaultExecutionOrder(-2000)]
public class MainGameDataController : MonoBehaviour
{
	#region Base

	//Одиночелька класса
	public static MainGameDataController instance = null;

	/// <summary>
	/// Names of exposed AudioMixer parameters passed to SetFloat; each must match a parameter
	/// exposed on audioMixer, or the volume change has no target.
	/// </summary>
	public string SfxVolumeString = "SFXVolume";//SFXVolume
	public string AmbientVolumeString = "AmbientVolume";//AmbientVolume
	public string MusicVolumeString = "MusicVolume";//MusicVolume
	#endregion

	#region Visual Interface Settings + SmartSerialization

	/// <summary>
	/// Самый стартовый класс. При его создании подгружаются все остальные скриптаблы и методы. 
	/// </summary>

	#region Settings
	/// <summary>
	/// Данные об игровых настройках
	/// Сериализуемая структура
	/// </summary>
	[Serializable]
    public struct UISettings
    {
        /// <summary>
        /// Written with BinaryFormatter, so renaming these fields or changing their types can stop
        /// an existing Settings.dat from deserializing.
        /// </summary>
        public string SelectedLanguage;//Выбранный язык
        /// <summary>
        /// LoadData sets this to 1 when no settings file exists.
        /// </summary>
        public float UiScale;//То, на сколько подняли странички. Резщуркция - всегда 1
        public float SfxVolume;
        public float AmbientVolume;
        public float MusicVolume;
		public bool CursorLockingState;//Запереть курсор внутри игры
		/// <summary>
		/// Read through sGetBuildingPreviewReactionTime; the default is 0.06 when no settings file
		/// exists, and 0.1 is returned when there is no instance.
		/// </summary>
		public float BuildingPreviewReactionTime;//Задержка времени появления курсора
		public bool Screenshake_NoShakeMode;
	}

	/// <summary>
	/// Хранит в себе настройки
	/// </summary>
	public UISettings settings;//Настройки
	/// <summary>
	/// Localization key for the seed label; SetIlandSeed resolves it lazily into IlandSeed_Lang_Loc
	/// and formats the seed into it.
	/// </summary>
	public string IlandSeed_Lang = "Int.IlandSeed.Mask";//[MAN]_Код:
	GlobalLocalizedString_AutoRelang IlandSeed_Lang_Loc;

	public TextMeshProUGUI IlandSeed_Text;

	public AudioMixer audioMixer;

	#endregion

	#region Score

	/// <summary>
	/// Данные об игровых очках
	/// Сериализуемая структура
	/// </summary>
	[Serializable]
	public struct ScoreData
	{
		/// <summary>
		/// Only AddScore raises this, when curScore passes it; DoSoftReset keeps it, and
		/// TargetIland overwrites it with the level's stored TotalScore.
		/// </summary>
		public GlobalSerialization.ІNΤ bestScore;
		/// <summary>
		/// Island counter; GoToNextIlandEvent raises it on random islands, and it adds to the
		/// number of levels needed for the next island.
		/// </summary>
		public GlobalSerialization.ІNΤ IlandIndex;

		public GlobalSerialization.ІNΤ curScore;

		/// <summary>
		/// Zero-based level; the UI shows Level + 1.
		/// </summary>
		public GlobalSerialization.ІNΤ Level;//Тут хранится индекс текущего уровня
		/// <summary>
		/// Score threshold of the level just reached; the progress bar fills from this value up to
		/// NextLevelScore.
		/// </summary>
		public GlobalSerialization.ІNΤ NextLevelScoreMin;//Тут хранится уровень текущего уровня
		public GlobalSerialization.ІNΤ NextLevelScore;//Тут хранится следующий уровень

		/// <summary>
		/// Set by CalculateIlandParamsNow to 9 + IlandIndex; Level divided by this value gives
		/// island progress, and key 0 is earned once that ratio passes 0.99.
		/// </summary>
		public GlobalSerialization.ІNΤ ToNextIlandMapLevelNeeded;

		/// <summary>
		/// Clears level progress for a new world but keeps bestScore; callers follow it with
		/// CalculateIlandParamsNow so the thresholds are rebuilt from zero.
		/// </summary>
		public void DoSoftReset()
		{
			curScore = 0;
			IlandIndex = 0;
			Level = 0;
			NextLevelScoreMin = 0;
			NextLevelScore = 0;
			ToNextIlandMapLevelNeeded = 0;
		}
	}
	/// <summary>
	/// Переменная, которая хранит игровые очки
	/// </summary>
	public ScoreData score;
	#endregion

	#region LastGameData

	/// <summary>
	/// Данные об прошлой игровой сесси
	/// Сериализуемый класс
	/// </summary>
	[Serializable]
	public class LastGameData
	{
		//Данные о текущей области
		public int IlandSeed;
		/// <summary>
		/// Zero is read as missing; LoadIland turns it into 5 after deserializing.
		/// </summary>
		public int SubIlandsCount;
		/// <summary>
		/// Level id: -1 means a world without a level object, -32 a random island, and 0 on load
		/// becomes 1.
		/// </summary>
		public int Id;

		/// <summary>
		/// Set by GoToIlandEvent from the level's IsCollectionIgnore; read through
		/// sIsCollectionFreeMode.
		/// </summary>
		public bool IsCollectionFreeMode = false;


		//Результативные данные для генерации области
		public BuildingsCardsController.Serialization_CardsController CardsData;//Карточки
		/// <summary>
		/// Deserialized before terrain generation in LoadIland, ahead of CardsData, which is
		/// applied only after the terrain is ready.
		/// </summary>
		public BuildingsCardsController.Serialization_CardsController_CollecteableCardsData CollectionData;

		public UI_BuildingPanelController.Serialization_BuildingPanel BuildingsInHandData;

		public FoliageController.Serialization_FoliageController FoliageData;

		public BuildingCoreObjects_Collector.Serialization_BuildingCoreObjects_Collector BuildingsCoresData;
		public InstantiatedBuildingsRootNode.Serialization_BuildingsRoot BuildingsData;

		public UI_HashedBuildingPanelController.Serialization_HashedBuildingPanel hashedBuildingsNexDealData;

		public BoxGrid.Serialization_BoxGrid boxGridData;

		public TerrainRoads_Root.Serialization_TerrainRoads_Root roadsData;
		public Humans_OctaTree.Serialization_Humans_OctaTree humansData;

		public KeysCollector.KeysCollector_SerializationData KeysData;

		public LevelsDB.Serialization_LevelsDB levelsDBData;

		public BuildingWw.Serialization_Ww WwData;

		/// <summary>
		/// Tutorial and prompt flags kept across new maps; LoadIland's reset branch leaves them
		/// untouched, and they reach disk only on the next SaveIland.
		/// </summary>
		public bool FirstLevelStarted = false;
		public bool FirstLevelCompleted = false;
		public bool FirstHelpShowed = false;
		public bool ReviewMeShowed = false;

		/// <summary>
		/// Pushes the three tutorial flags to their UI controllers; the completed dialog gets
		/// tryShow false here, so this call only refreshes its state.
		/// </summary>
		public static void FirstLevel_UpdateData()
		{
			MainGameDataController.sFirstLevelStarted_Update();
			MainGameDataController.sFirstLevelCompleted_Update(false);
			MainGameDataController.sFirstHelp_Update();
		}
	}

	/// <summary>
	/// Данные об прошлой игровой сесси
	/// </summary>
	LastGameData lastGameData;
	#endregion
	#endregion

	#region Visual Objects
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]
	[Space]

	public BuildingsCardsController cardsController;//Ссылка на класс карточек
	/// <summary>
	/// Scene references that LoadIland and SaveIland hand each part of LastGameData to; each must
	/// be assigned, because they are used without null checks.
	/// </summary>
	public UI_BuildingPanelController buildingPanelController;//Ссылка на класс постооек в руке
	public UI_HashedBuildingPanelController HashedBuildingPanelController;

	public FoliageController foliageController;//Ссылка на контроллер флоры

	public Terrain_Generator terrainGenerator;
	/// <summary>
	/// Seed of the very first island, used only when LastGameData.dat does not exist.
	/// </summary>
	public int StartSeedForIland;

	public CompleteProject.BoxGrid boxGrid;
	public BuildingCoreObjects_Collector buildingsCoreCollector;//Ссылка на контроллер ядер зданий
	public CompleteProject.Buildings_DB buildingsDB;//Ссылка на контроллер базы данных зданий
	public CompleteProject.InstantiatedBuildingsRootNode instantiatedBuildingsRootNode;
	public TerrainRoads_Root roadsRootController;
	public Humans_OctaTree humansOctaTree;

	public KeysCollector keysCollector;
	public LevelsDB levelsDB;
	public iUI_FirstLevelStarted_Conroller firstLevelStartedController;
	public iUI_FirstLevelCompleted_Conroller firstLevelCompletedController;
	public iUI_FirstHelp_Controller firstHelpController;
	/// <summary>
	/// Receives the next-island mode from CheckGameConditionsAndUpdateNow, while BoatHint receives
	/// the reward info and whether any key is currently held.
	/// </summary>
	public subUI_LeftPanel_NextIlandProgress BoatButtonMessageController;
	public UI_LeftPanel_NextIlandProgress BoatHint;

	#endregion

	#region Exit/Quit
	public void Quit()
    {
        Application.Quit();
    }
	#endregion

	#region OnCreate methods
	/// <summary>
	/// На старт работы программы.
	/// </summary>
	void Awake()
    {
        // The first instance claims the singleton, loads settings and score at once, then starts
        // the island load as a coroutine that spans several frames. DefaultExecutionOrder(-2000)
        // runs this Awake before scripts with the default order.
        if (instance == null)
        {
            instance = this;

			LoadData();//Загружаем настройки
			StartCoroutine(LoadIland(true));//Загружаем терраин

			// Re-run on language change so the mission state, the seed label and the Ww mode text
			// are redrawn in the new language.
			Assets.SimpleLocalization.LocalizationManager.PostLocalizationChanged += UpdateMissionCompleteDirectivesNow;
			Assets.SimpleLocalization.LocalizationManager.PostLocalizationChanged += UpdateIlandSeedOnInterface;
			Assets.SimpleLocalization.LocalizationManager.PostLocalizationChanged += UpdateWwModeNow_Lang;
		}
		else
        {
            // A second copy destroys its whole GameObject, so only one controller ever holds
            // settings and score.
            if (instance != this)
                Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
		// Removes the handlers added in Awake; on a destroyed duplicate these removals match
		// nothing, because its own methods were never added.
		Assets.SimpleLocalization.LocalizationManager.PostLocalizationChanged -= UpdateMissionCompleteDirectivesNow;
		Assets.SimpleLocalization.LocalizationManager.PostLocalizationChanged -= UpdateIlandSeedOnInterface;
		Assets.SimpleLocalization.LocalizationManager.PostLocalizationChanged -= UpdateWwModeNow_Lang;
    }
	#endregion

	#region EVENT helpers
	public static void sGoToNextIlandEvent()
	{
		instance.GoToNextIlandEvent();
	}

	/// <summary>
	/// Callback held between the dialog opening and the player accepting; it is cleared after one
	/// use.
	/// </summary>
	Action OnAcceptNextLevelLoadingAction;
	public static void sGoToNextIlandButtonClicked(Action OnAcceptClicked)
	{
		if (instance != null)
		{
			instance.GoToNextIlandButtonClicked(OnAcceptClicked);
		}
	}

	/// <summary>
	/// Opens the mission-complete dialog for the active level. When the active id is -1 the dialog
	/// gets a null setup, because no level entry exists for a plain world.
	/// </summary>
	void GoToNextIlandButtonClicked(Action OnAcceptClicked)
	{
		OnAcceptNextLevelLoadingAction = OnAcceptClicked;

		int CurId = levelsDB.GetCurrentActiveIlandId();
		subUI_LevelItem_Mirror CurSetup = null;
		if (CurId == -1)
		{

		}
		else
		{
			CurSetup = levelsDB.FindLevelMatch(CurId);
		}

		MissionCompleteDialogue.sVisualizeMessage(CurSetup, OnAcceptNextLevelLoadingButtonClicked, OnCancelNextLevelLoadingButtonClicked);
	}

	void OnCancelNextLevelLoadingButtonClicked()
	{
		MissionCompleteDialogue.sHide();
	}

	/// <summary>
	/// Runs the stored callback once, reports the earned key count and current score to the level
	/// entry, clears the unsaved flag and moves on. Example: keyState0 and keyState2 true,
	/// keyState1 false gives 1 + 0 + 1 = 2 keys.
	/// </summary>
	void OnAcceptNextLevelLoadingButtonClicked(subUI_LevelItem_Mirror LevelMirror)
	{
		if (OnAcceptNextLevelLoadingAction != null)
		{
			OnAcceptNextLevelLoadingAction();
		}
		OnAcceptNextLevelLoadingAction = null;

		LevelMirror.OnLevelCompleteEvent((keyState0 ? 1 : 0) + (keyState1 ? 1 : 0) + (keyState2 ? 1 : 0), (int)score.curScore);

		sMarkAsProgressSaved();

		sGoToNextIlandEvent();
	}
	

	public static void sGoToIlandEvent(int id)
	{
		instance.GoToIlandEvent(id);
	}

	/// <summary>
	/// Returns the zero-based Level, or 1 when no instance exists.
	/// </summary>
	public static int sGetCurLevel()
	{
		if (instance != null)
		{
			return instance.score.Level;
		}
		return 1;
	}
	#endregion

	#region Game save mechaics
	/// <summary>
	/// Сохраняет данные об этом приложении
	/// </summary>
	public void SaveData()
    {
		//Настройки
		UpdateSettingsBeforeSave();
		// Language is read from LocalizationManager at save time, so the saved value is always the
		// active language.
		settings.SelectedLanguage = LocalizationManager.Language;//Сохраняем в настройки выбранный язык
		BinaryFormatter bf = new BinaryFormatter();//data конвертер

		// FileMode.Create truncates or creates the file, so each save replaces the previous
		// settings in full.
		using (FileStream file = File.Open(Application.persistentDataPath + "/Settings.dat", FileMode.Create))
		{
			bf.Serialize(file, settings);
			file.Close();
		}

		//Очки
		using (FileStream file = File.Open(Application.persistentDataPath + "/Score.dat", FileMode.Create))
		{
			bf.Serialize(file, score);
			file.Close();
		}

		//Последнее сохранение
		SaveIland();
	}

	/// <summary>
	/// Загружает данные об этом приложении
	/// </summary>
	public bool LoadData()
    {
		//Настройки
		if (File.Exists(Application.persistentDataPath + "/Settings.dat"))
        {
            // Applying the saved language here raises the localization event before LoadIland has
            // built lastGameData; UpdateMissionCompleteDirectivesNow then logs an error and
            // returns early.
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(Application.persistentDataPath + "/Settings.dat", FileMode.Open))
            {
                this.settings = (UISettings)bf.Deserialize(file);
                file.Close();
            }
            LocalizationManager.Language = settings.SelectedLanguage;
        }
        else
        {//Если файла данных нет, то грузим дефолтные настройки
            // Defaults for a first run: full volume on all channels, no cursor lock, no
            // screenshake.
            settings.UiScale = 1;//Стандартные 100%
            settings.SfxVolume = 1;//Стандартные 100%
			settings.AmbientVolume = 1;//Стандартные 100%
			settings.MusicVolume = 1;//Стандартные 100%
			settings.CursorLockingState = false;
			settings.BuildingPreviewReactionTime = 0.06f;
			settings.Screenshake_NoShakeMode = true;
		}

		//Загружаем в программу
		UpdateSettingsAfterLoad();

		//Очки
		if (File.Exists(Application.persistentDataPath + "/Score.dat") && File.Exists(Application.persistentDataPath + "/LastGameData.dat"))
		{
			// Score is read only when the island save exists too, so a score is never paired with
			// a missing island; otherwise both start fresh.
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.Open(Application.persistentDataPath + "/Score.dat", FileMode.Open))
			{
				this.score = (ScoreData)bf.Deserialize(file);
				file.Close();
			}
		}else
		{
			// Full reset also zeroes bestScore, unlike DoSoftReset.
			DoScoreFullReset();
		}
		// CurLevelObject is still null at this point, so only the island progress bar from Level /
		// ToNextIlandMapLevelNeeded is drawn.
		UpdateScoresAfterLoad();//сразу же обновляем текстовки с очками


		return true;
    }

	/// <summary>
	/// ToNextIlandMapLevelNeeded is not zeroed here because CalculateIlandParamsNow rewrites it
	/// from IlandIndex.
	/// </summary>
	void DoScoreFullReset()
	{
		score.bestScore = 0;
		score.curScore = 0;
		score.IlandIndex = 0;
		score.Level = 0;
		score.NextLevelScore = 0;
		score.NextLevelScoreMin = 0;

		//Расчет параметров новых уровней
		CalculateIlandParamsNow();
	}


	/// <summary>
	/// Moves the window to the next level: the old upper bound becomes the lower one, and the step
	/// grows by 10 per level. From zero at Level 0: Min 0, Next 10; after Level 1: Min 10, Next 30;
	/// after Level 2: Min 30, Next 60. With IlandIndex 0 the island needs 9 levels.
	/// </summary>
	void CalculateIlandParamsNow()
	{
		//Вычисления
		score.NextLevelScoreMin = score.NextLevelScore;
		score.NextLevelScore += (score.Level + 1) * 10;
		score.ToNextIlandMapLevelNeeded = 9 + score.IlandIndex;
	}
	#endregion

	#region Save mechanic implementations
	/// <summary>
	/// Обработка настроек перед сохранением
	/// </summary>
	void UpdateSettingsBeforeSave()
	{
		// Reads the live screenshake mode back so a change made elsewhere is saved.
		settings.Screenshake_NoShakeMode = ScreenshakeManager.sGetNoShakeMode();
	}

	/// <summary>
	/// Загрузка настроек
	/// </summary>
	void UpdateSettingsAfterLoad()
    {
		// Pushes loaded or default values into the running systems; the volume setters each start
		// the mixer coroutine.
		CursorLockingSystem.sSetCursorLockingState(settings.CursorLockingState);//Устанавливаem заблокированный курсор если это так
		ScreenshakeManager.sSetNoShakeMode(settings.Screenshake_NoShakeMode);

		sSetSfxVolume(settings.SfxVolume);//Устанавливаем громкость звуков
		sSetAmbientVolume(settings.AmbientVolume);//Устанавливаем громкость звуков
		sSetMusicVolume(settings.MusicVolume);//Устанавливаем громкость звуков
	}


	/// <summary>
	/// Maps a 0..1 slider onto mixer decibels as 20 * log10(v), after clamping to 0.01..1: 1 gives
	/// 0 dB, 0.1 gives -20 dB, and 0 or 0.01 gives -40 dB. The clamp keeps log10 away from zero.
	/// </summary>
	static float Volume01to_8020(float value01range)
	{
		value01range = Mathf.Clamp(value01range, 0.01f, 1.0f);
		return Mathf.Log10(value01range) * 20;
	}

	/// <summary>
	/// Waits one frame, then rewrites all three mixer parameters, so any single setter refreshes
	/// every channel from settings.
	/// </summary>
	IEnumerator UpdateAudioSettingsCoroutine()
	{
		yield return null;
		
		instance.audioMixer.SetFloat(instance.SfxVolumeString, Volume01to_8020(settings.SfxVolume));
		instance.audioMixer.SetFloat(instance.MusicVolumeString, Volume01to_8020(settings.MusicVolume));
		instance.audioMixer.SetFloat(instance.AmbientVolumeString, Volume01to_8020(settings.AmbientVolume));
	}
	#endregion

	#region SFX, Ambient, Music mechanics
	/// <summary>
	/// Throws when no instance exists. It stores the value and applies it to the mixer on the next
	/// frame through the coroutine; the value reaches disk only on SaveData.
	/// </summary>
	public static void sSetSfxVolume(float value)
	{
		if (instance == null)
		{
			throw new Exception("instance.sSetSfxVolume on instance==null");
		}

		instance.settings.SfxVolume = value;
		instance.StartCoroutine(instance.UpdateAudioSettingsCoroutine());
	}

	/// <summary>
	/// Without an instance this returns a near-zero value, while the ambient and music getters
	/// return 0.
	/// </summary>
	public static float sGetSfxVolume()
	{
		if (instance == null)
		{
			return 0.00001f;
		}
		return instance.settings.SfxVolume;
	}
	//------------------
	public static void sSetAmbientVolume(float value)
	{
		if (instance == null)
		{
			throw new Exception("instance.sSetAmbientVolume on instance==null");
		}

		instance.settings.AmbientVolume = value;
		instance.StartCoroutine(instance.UpdateAudioSettingsCoroutine());
	}

	public static float sGetAmbientVolume()
	{
		if (instance == null)
		{
			return 0f;
		}
		return instance.settings.AmbientVolume;
	}
	//------------------
	public static void sSetMusicVolume(float value)
	{
		if (instance == null)
		{
			throw new Exception("instance.sSetMusicVolume on instance==null");
		}

		instance.settings.MusicVolume = value;
		instance.StartCoroutine(instance.UpdateAudioSettingsCoroutine());
	}

	public static float sGetMusicVolume()
	{
		if (instance == null)
		{
			return 0f;
		}
		return instance.settings.MusicVolume;
	}
	#endregion

	#region Cursor Locking

	/// <summary>
	/// Only records the state for saving; the cursor itself is set by CursorLockingSystem in
	/// UpdateSettingsAfterLoad.
	/// </summary>
	public static void sSetCursorLockingState(bool newState)
	{
		if (instance == null)
			return;
		instance.settings.CursorLockingState = newState;
	}

	#endregion

	public static float sGetBuildingPreviewReactionTime()
	{
		if (instance == null)
			return 0.1f;
		return instance.settings.BuildingPreviewReactionTime;
	}

	public static void sSetBuildingPreviewReactionTime(float newValue)
	{
		if (instance == null)
			return;
		instance.settings.BuildingPreviewReactionTime = newValue;
	}

	//---------------------------------------------
	#region Data on islands

	public static bool sIsCollectionFreeMode()
	{
		if (instance != null)
		{
			return instance.lastGameData.IsCollectionFreeMode;
		}
		return false;
	}
	#endregion



	#region Load/Save helpers
	/// <summary>
	/// Builds the localized string on first use and formats the seed into it;
	/// UpdateIlandSeedOnInterface calls this again after a language change.
	/// </summary>
	void SetIlandSeed(int seed)
	{
		if (IlandSeed_Lang_Loc == null)
		{
			IlandSeed_Lang_Loc = new CompleteProject.GlobalConst.GlobalLocalizedString_AutoRelang(IlandSeed_Lang);
		}

		IlandSeed_Text.text = string.Format(IlandSeed_Lang_Loc, seed);

	}

	void UpdateIlandSeedOnInterface()
	{
		// Skipped before LoadIland has created lastGameData, for example when the language is
		// applied during LoadData.
		if(lastGameData != null)
		{
			SetIlandSeed(lastGameData.IlandSeed);
		}
	}
	#endregion

	#region LastGameData_StaticControllers
	public static void sFirstLevelStarted_Complete()
	{
		if (instance == null)
		{
			return;
		}
		instance.lastGameData.FirstLevelStarted = true;
	}

	public static void sFirstLevelCompleted_Complete()
	{
		if (instance == null)
		{
			return;
		}
		instance.lastGameData.FirstLevelCompleted = true;
	}

	public static void sFirstHelp_Complete()
	{
		if (instance == null)
		{
			return;
		}
		instance.lastGameData.FirstHelpShowed = true;
	}

	public static void sFirstLevelStarted_Update()
	{
		if (instance == null)
		{
			return;
		}
		instance.firstLevelStartedController.UpdateState(instance.lastGameData.FirstLevelStarted);
	}

	public static void sFirstLevelCompleted_Update(bool tryShow = false)
	{
		if (instance == null)
		{
			return;
		}
		instance.firstLevelCompletedController.UpdateState(instance.lastGameData.FirstLevelCompleted);

		if (tryShow)
		{
			instance.firstLevelCompletedController.TryShow();
		}
	}

	public static void sFirstHelp_Update()
	{
		if (instance == null)
		{
			return;
		}
		instance.firstHelpController.UpdateState(instance.lastGameData.FirstHelpShowed);
	}

	/// <summary>
	/// True only when a level object exists, the Id is -32 with IlandIndex of at least 1 or is an
	/// id of 5 or more, lastGameData exists, and the prompt has not been shown. Ids below 5 other
	/// than -32, including -1, always give false.
	/// </summary>
	internal static bool sIsReviewNotWrited()
	{
		if(instance == null)
			return false;

		if(instance.CurLevelObject == null)
			return false;

		if (instance.CurLevelObject.Data.Id == -32 && instance.score.IlandIndex < 1)
			return false;

		if(instance.CurLevelObject.Data.Id < 5 && instance.CurLevelObject.Data.Id != -32)
			return false;

		if(instance.lastGameData == null)
			return false;

		return !instance.lastGameData.ReviewMeShowed;
	}

	internal static void sUpdateReviewData()
	{
		if(instance != null)
			instance.lastGameData.ReviewMeShowed = true;
	}
	#endregion

	#region Loading/Saving



	IEnumerator LoadIland(bool ReadFileBefore = true)
	{
		// Per the note below, a load counts as unsaved progress until the player accepts a level,
		// which clears it through sMarkAsProgressSaved.
		sMarkAsHaveUnsavedProgress();//Чтобы предотвратить ложное закрытие при клике по лицензии, 
		//во время загрузки игры создается чтобы имитировать заполнение ящиков которое приводит к вызову сообщения о выводе,
		//а так как тут нет и не может быть обработчиков событий - нажатие на кнопку вывода ничего не будет делать


		AddingScoreLockMode = true;//Блокируем от лишних очков
		// AddingScoreLockMode, set just above, makes AddScore ignore points raised while
		// controllers rebuild the map; it is cleared only at the end of this coroutine.
		yield return null;

		//Подгружаем данные файла
		if (ReadFileBefore)
		{
			// With ReadFileBefore true the save file decides everything; without it, a fresh save
			// is built with a full score reset and StartSeedForIland.
			if (File.Exists(Application.persistentDataPath + "/LastGameData.dat"))
			{
				BinaryFormatter bf = new BinaryFormatter();
				using (FileStream file = File.Open(Application.persistentDataPath + "/LastGameData.dat", FileMode.Open))
				{
					lastGameData = (LastGameData)bf.Deserialize(file);

					if (lastGameData.Id == 0)
					{
						lastGameData.Id = 1;
					}

					if (lastGameData.SubIlandsCount == 0)
					{
						lastGameData.SubIlandsCount = 5;
					}
					file.Close();
				}
			}
			else
			{
				DoScoreFullReset();//Сбрасываем игровые очки
				lastGameData = new LastGameData();
				lastGameData.IlandSeed = StartSeedForIland;
				lastGameData.Id = 1;
				lastGameData.SubIlandsCount = 5;
				lastGameData.IsCollectionFreeMode = false;
			}
		}
		else
		{
			//Мы создали новую карту. Обнуляем данные об таковой
			lastGameData.CardsData = null;
			// A new map from RandomIland, TargetIland or ResetWorld: seed, SubIlandsCount, Id and
			// the tutorial flags set by the caller are kept, and every controller below receives
			// null for its part.
			lastGameData.CollectionData = null;
			lastGameData.BuildingsInHandData = null;
			lastGameData.hashedBuildingsNexDealData = null;
			lastGameData.FoliageData = null;
			lastGameData.BuildingsCoresData = null;
			lastGameData.BuildingsData = null;
			lastGameData.hashedBuildingsNexDealData = null;
			lastGameData.boxGridData = null;
			lastGameData.roadsData = null;
			lastGameData.humansData = null;
			lastGameData.KeysData = null;
			lastGameData.levelsDBData = null;
			lastGameData.WwData = null;
		}

		//Убиваем все карты
		UI_HashedCardsTransformRootController.sDoPermanentDestroy();

		// Level data is restored before the collection, and the collection before terrain
		// generation, because later steps look up levels and cards.
		UI_Info_CurrentLevel_Progress.sHide();//Скрываем прогресс уровня

		levelsDB.DeSerializeData(lastGameData.levelsDBData);

		// Passed by ref, so the controller can replace the stored collection object.
		cardsController.DeSerializeCollectionData(ref lastGameData.CollectionData);//Десериализуем колоду файл - сначала коллекцию!

		//Самый приоритет данных - случайность мира
		terrainGenerator.GenerateTerrainSeed(lastGameData.IlandSeed, lastGameData.SubIlandsCount);//Генерируем на основе этого сида наш мир

		//Установка сида на интерфейс
		SetIlandSeed(lastGameData.IlandSeed);

		#region [LoadingKit] - Ждем пока весь мир не создасться
		//Ждем пока весь мир не создасться
		while (!terrainGenerator.isTerrainGeneratedOk)
		{
			// Terrain generation completes across frames; nothing placed on the terrain may be
			// restored until isTerrainGeneratedOk turns true.
			yield return null;
		}
#endregion

	//Сразу включаемording режим, который займет свой фрейм
		GlobalWwManager.sPreControlMessage();

		//Дальнейшая десериализация
		cardsController.DeSerializeData(lastGameData.CardsData);//Десериализуем колоду файл
		// Restores hand, foliage, grid, building cores, placed buildings, roads, humans and keys
		// in this order; placed buildings are given buildingsDB and boxGrid, so those are restored
		// first.
		buildingPanelController.DeSerializeData(lastGameData.BuildingsInHandData);//Десериализуем постройки в руке
		HashedBuildingPanelController.DeSerializeData(lastGameData.hashedBuildingsNexDealData);

		foliageController.DeSerializeData(lastGameData.FoliageData);//Десериализуем флору

		boxGrid.DeSerializeData(lastGameData.boxGridData);
		buildingsCoreCollector.DeSerializeData(lastGameData.BuildingsCoresData);//Десериализуем ядра зданий
		InstantiatedBuildingsRootNode.DeSerializeData(lastGameData.BuildingsData, buildingsDB, boxGrid);//Экземпляры зданий на уровне

		roadsRootController.DeSerializeData(lastGameData.roadsData);
		humansOctaTree.DeSerializeData(lastGameData.humansData);//Население и НЛО

		keysCollector.DeSerializeData(lastGameData.KeysData);//Ключи
		levelsDB.ActivateSelectionOverlay(lastGameData.Id);

		BoxGreedVisualizer.sUpdateGrid(boxGrid);//Обновляем графику

		// Needs levelsDB restored and lastGameData.Id set; it chooses CurLevelObject, which
		// UpdateWwModeNow reads next.
		UpdateMissionCompleteDirectivesNow();

		UI_GameStatsRoot.sSetWwImage(false);//При любом раскладе мы обнуляем иконку вв
		UpdateWwModeNow();

		// One frame lets the restored objects activate before Ww control is handed back and its
		// saved data applied.
		yield return null;//Ждем кадр чтобы мир активировался

		GlobalWwManager.sControlMessage();//Выключаем правку, т.к. если на этой карте есть ВВ - оно включится само
		GlobalWwManager.sDeSerializeData(lastGameData.WwData);//На отрисовку


		Statistics.sPreviousBuilding_Memory_Clear();//Очищаем статус последнего сломавшегося здания



		// Scores are redrawn last, once CurLevelObject and the grid exist, so key conditions use
		// the final fill percentage.
		UpdateScoresAfterLoad();//обновляем очки
		LastGameData.FirstLevel_UpdateData();
		UI_Info_CurrentLevel_Progress.sStartUpdate();

		// From here on AddScore counts points again.
		AddingScoreLockMode = false;
	}

	/// <summary>
	/// Gives GlobalWwManager the level's Ww, or null when there is no level object, then updates
	/// the panel text mode.
	/// </summary>
	void UpdateWwModeNow()
	{
		if (CurLevelObject != null)
		{
			GlobalWwManager.sSetNewWw(CurLevelObject.Ww);
		}
		else
		{
			GlobalWwManager.sSetNewWw(null);
		}
		UpdateWwModeNow_Lang();
	}

	void UpdateWwModeNow_Lang()
	{
		if (CurLevelObject != null)
		{
			UI_LeftPanel_NextIlandProgress.sSetWwMode(CurLevelObject.Ww != null);
		}
		else
		{
			UI_LeftPanel_NextIlandProgress.sSetWwMode(false);
		}
	}

	/// <summary>
	/// Gathers seed, sub-island limit, active level id and every controller's state into
	/// lastGameData, then overwrites LastGameData.dat in full.
	/// </summary>
	void SaveIland()
	{
		lastGameData.IlandSeed = terrainGenerator.terrainSeed;//Запоминаем сид для нового мира
		lastGameData.SubIlandsCount = terrainGenerator.TestSubIlandsLimit;
		lastGameData.Id = levelsDB.GetCurrentActiveIlandId();

		lastGameData.CardsData = cardsController.SerializeData();//Серии
		lastGameData.CollectionData = cardsController.SerializeCollectionData();

		lastGameData.BuildingsInHandData = buildingPanelController.SerializeData();//Запоминаем постройки в руке
		lastGameData.hashedBuildingsNexDealData = HashedBuildingPanelController.SerializeData();

		lastGameData.FoliageData = foliageController.SerializeData();//Запоминаем флору

		lastGameData.BuildingsCoresData = buildingsCoreCollector.SerializeData();//Запоминаем ядра зданий
		lastGameData.BuildingsData = instantiatedBuildingsRootNode.SerializeData();//Запоминаем постройки на карте

		lastGameData.boxGridData = boxGrid.SerializeData();//Заполнение ящиков

		lastGameData.roadsData = roadsRootController.SerializeData();//Дороги
		lastGameData.humansData = humansOctaTree.SerializeData();//Люди и корабли

		lastGameData.KeysData = keysCollector.SerializeData();//Ключи

		lastGameData.levelsDBData = levelsDB.SerializeData();//Уровни

		lastGameData.WwData = GlobalWwManager.sSerializeData();//ВВ

		//Сохраняем данные
		BinaryFormatter bf = new BinaryFormatter();//data конвертер
		using (FileStream file = File.Open(Application.persistentDataPath + "/LastGameData.dat", FileMode.Create))
		{
			bf.Serialize(file, lastGameData);
			file.Close();
		}
	}
	#endregion


	#region RandomGenMechanic
	/// <summary>
	/// Starts a random island but carries curScore over: Level goes to 0 and the window is rebuilt
	/// from the current score. Example: curScore 45 gives Min 45, Next 55, and 9 + IlandIndex
	/// levels needed.
	/// </summary>
	public void RandomIland()
	{
		score.Level = 0;
		score.NextLevelScore = score.curScore;
		score.NextLevelScoreMin = 0;
		score.ToNextIlandMapLevelNeeded = 0;

		//Расчет параметров новых уровней
		CalculateIlandParamsNow();

		UpdateScoresAfterLoad();

		if (lastGameData == null)
		{
			lastGameData = new MainGameDataController.LastGameData();
		}


		// Id -32 marks the random island; GoToNextIlandEvent and sIsReviewNotWrited test for this
		// value.
		lastGameData.IlandSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
		lastGameData.SubIlandsCount = UnityEngine.Random.Range(5, 8);
		lastGameData.Id = -32;

		StartCoroutine(LoadIland(false));
	}

	/// <summary>
	/// Loads a specific level from zero: score and Level are cleared, bestScore and IlandIndex come
	/// from the arguments, and CalculateIlandParamsNow then gives Min 0, Next 10 and 9 + ilandLevel
	/// levels needed.
	/// </summary>
	public void TargetIland(int id, int seed, int subCount, int bestScore, int ilandLevel)
	{
		score.Level = 0;
		score.curScore = 0;
		score.NextLevelScore = 0;
		score.NextLevelScoreMin = 0;
		score.ToNextIlandMapLevelNeeded = 0;
		score.bestScore = bestScore;
		score.IlandIndex = ilandLevel;

		//Расчет параметров новых уровней
		CalculateIlandParamsNow();

		UpdateScoresAfterLoad();

		if (lastGameData == null)
		{
			lastGameData = new MainGameDataController.LastGameData();
		}



		lastGameData.IlandSeed = seed;
		lastGameData.SubIlandsCount = subCount;
		lastGameData.Id = id;

		StartCoroutine(LoadIland(false));
	}

	/// <summary>
	/// Starts a fresh random world that keeps bestScore; Id -1 leaves CurLevelObject null, so no
	/// key conditions apply.
	/// </summary>
	public void ResetWorld()
	{
		score.DoSoftReset();
		CalculateIlandParamsNow();//Расчет параметров новых уровней
		UpdateScoresAfterLoad();

		if (lastGameData == null)
		{
			lastGameData = new MainGameDataController.LastGameData();
		}

		lastGameData.IlandSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
		lastGameData.SubIlandsCount = UnityEngine.Random.Range(5, 8);

		lastGameData.Id = -1;

		StartCoroutine(LoadIland(false));
	}
	#endregion

	#region GoToNextIlandEvent Controller
	/// <summary>
	/// From a random island (-32) the counter rises and another random island loads. Otherwise the
	/// active level's next id is used: -1 opens the mission panel, any other id loads through
	/// GoToIlandEvent, and an unknown current id does nothing.
	/// </summary>
	public void GoToNextIlandEvent()
	{
		int CurId = levelsDB.GetCurrentActiveIlandId();

		if(CurId == -32)
		{
			score.IlandIndex ++;
			RandomIland();
			return;
		}

		subUI_LevelItem_Mirror CurSetup = levelsDB.FindLevelMatch(CurId);

		if(CurSetup != null)
		{
			int NextIsland = CurSetup.GetNextIlandId();
			if(NextIsland == -1)
			{
				ESC_Controller.sShowMissionPanelNow();
				//Свидетельство вывода и конца игры
			}else
			{
				GoToIlandEvent(NextIsland);
			}
		}
	}

	/// <summary>
	/// Loads a level only if it is reached; an unreached level opens the mission panel and an
	/// unknown id does nothing. Id -32 takes its seed and sub-island limit from CurSettings, every
	/// other id from BaseSettings.
	/// </summary>
	public void GoToIlandEvent(int Id)
	{
		subUI_LevelItem_Mirror aim_setup = levelsDB.FindLevelMatch(Id);
		if(aim_setup != null)
		{
			if (aim_setup.CurSettings.Data.Reached)
			{
				lastGameData.IsCollectionFreeMode = aim_setup.CurSettings.IsCollectionIgnore;

				if (Id == -32)
				{
					TargetIland(Id, aim_setup.CurSettings.TerrainRandomSeed, aim_setup.CurSettings.SubIlandsLimit, aim_setup.CurSettings.Data.TotalScore, aim_setup.BaseSettings.StartedIslandLevel);
				}
				else
				{
					TargetIland(Id, aim_setup.BaseSettings.TerrainRandomSeed, aim_setup.BaseSettings.SubIlandsLimit, aim_setup.CurSettings.Data.TotalScore, aim_setup.BaseSettings.StartedIslandLevel);
				}
			}else
			{
				ESC_Controller.sShowMissionPanelNow();
			}
		}
	}

	public static void sRestartIland()
	{
		if(instance != null)
		{
			instance.RestartIland();
		}
	}

	/// <summary>
	/// Reloads the active level through the same path, so score restarts and bestScore is taken
	/// again from the level's stored TotalScore.
	/// </summary>
	public void RestartIland()
	{
		int CurId = levelsDB.GetCurrentActiveIlandId();

		GoToIlandEvent(CurId);
	}
	#endregion

	#region UpdateInterface
	public static void ShowMissionSelectInterfaceNow()
	{
		ESC_Controller.sShowMissionPanelNow();//ОТКРЫВАЕМ МЕНЮ
	}

	/// <summary>
	/// Вызывается при старте или при любом сбросе очков, считает все и передает на UI
	/// </summary>
	private void UpdateScoresAfterLoad(bool OnAddScoreMessageMode = false)
	{
		// Level bar fraction is (cur - min) / (next - min): min 10, next 30, cur 25 gives 15 / 20
		// = 0.75.
		UI_GameStatsRoot.SetIlandLevel(score.Level + 1);
		UI_GameStatsRoot.SetScore(score.curScore);
		UI_GameStatsRoot.SetNextIlandLevelScore(score.NextLevelScore);


		int Dif = score.NextLevelScore - score.NextLevelScoreMin;
		int Cur = score.curScore - score.NextLevelScoreMin;

		UI_GameStatsRoot.SetILevelProgress((float)Cur / (float)Dif);

		

		// Without a level object only the level ratio is drawn; with one, the full key-condition
		// check runs and draws the bar itself.
		if(CurLevelObject == null)
		{
			UI_GameStatsRoot.SetIlandProgress(GetIlandProgressValue(), false);
		}else
		{
			CheckGameConditionsAndUpdateNow(OnAddScoreMessageMode);
		}
	}

	public static bool sIsBiomeLockingMode()
	{
		if(instance == null)
			return false;
		if(instance.CurLevelObject == null)
			return false;
		return instance.CurLevelObject.IsBiomeLockedMode;
	}

	public static bool sIsRoadLockingMode()
	{
		// True only when a level object exists and it is road-locked.
		return instance.CurLevelObject != null && instance.CurLevelObject.IsRoadLockedMode;
	}

	private float GetIlandProgressValue()
	{
		// Integer levels as a fraction of the levels needed: Level 9 of 9 gives 1.0, which is
		// above the 0.99 that key 0 needs.
		return (float) score.Level / (float) score.ToNextIlandMapLevelNeeded;
	}

	/// <summary>
	/// Copies the cached key and condition values out for UI; IlandFilingPercent and the condition
	/// values are in percent here, and the method always returns true.
	/// </summary>
	public static bool sReadIslandStates
		(out bool keyState0, out bool keyState1, out bool keyState2,
		out bool keyState0_Base, out bool keyState1_Base, out bool keyState2_Base,
		out float IlandFilingPercent, out int nextIlandOpeningLevel, out float condition1Percent, out float condition2Percent)
	{
		keyState0 = instance.keyState0;
		keyState1 = instance.keyState1;
		keyState2 = instance.keyState2;

		keyState0_Base = instance.keyState0_Base;
		keyState1_Base = instance.keyState1_Base;
		keyState2_Base = instance.keyState2_Base;

		IlandFilingPercent = instance.IlandFilingPercent;
		nextIlandOpeningLevel = instance.nextIlandOpeningLevel;
		condition1Percent = instance.condition1Percent;
		condition2Percent = instance.condition2Percent;

		return true;
	}

	public static bool sReadIslandStatesForCurRound
		(out bool keyState0_CurRound, out bool keyState1_CurRound, out bool keyState2_CurRound,
		out bool keyState0_Base, out bool keyState1_Base, out bool keyState2_Base,
		out float IlandFilingPercent, out int nextIlandOpeningLevel, out float condition1Percent, out float condition2Percent)
	{
		keyState0_CurRound = instance.keyState0_CurRound;
		keyState1_CurRound = instance.keyState1_CurRound;
		keyState2_CurRound = instance.keyState2_CurRound;

		keyState0_Base = instance.keyState0_Base;
		keyState1_Base = instance.keyState1_Base;
		keyState2_Base = instance.keyState2_Base;

		IlandFilingPercent = instance.IlandFilingPercent;
		nextIlandOpeningLevel = instance.nextIlandOpeningLevel;
		condition1Percent = instance.condition1Percent;
		condition2Percent = instance.condition2Percent;

		return true;
	}

	/// <summary>
	/// Plays particles and may show the first-level-completed dialog only when a score gain, not a
	/// load, changed any key state.
	/// </summary>
	private void CheckInputConditionsForAdditionalBoatHighlights(bool OnAddScoreMessageMode, bool key0Diff, bool key1Diff, bool key2Diff)
	{
		if(!OnAddScoreMessageMode)
			return;
		
		if (key0Diff || key1Diff || key2Diff)
		{
			UI_GameStatsRoot.sPlayNewSubLevelParticles();
			sFirstLevelCompleted_Update(true);
		}
	}


	/// <summary>
	/// Level entry chosen by UpdateMissionCompleteDirectivesNow; the key and percentage fields
	/// below are caches refreshed by CheckGameConditionsAndUpdateNow.
	/// </summary>
	private LevelItem_Object CurLevelObject;
	protected bool keyState0, keyState1, keyState2;
	protected bool keyState0_CurRound, keyState1_CurRound, keyState2_CurRound;
	protected bool keyState0_Base, keyState1_Base, keyState2_Base;
	protected float IlandFilingPercent;
	protected int nextIlandOpeningLevel;
	protected float condition1Percent;
	protected float condition2Percent;
	/// <summary>
	/// Requires a non-null CurLevelObject. It recomputes keys from the level's stored key count and
	/// the current round, picks the UI mode by keyReceivingMode, and reports which keys changed.
	/// </summary>
	void CheckGameConditionsAndUpdateNow(bool OnAddScoreMessageMode = false)
	{
		//Подгружаем базовые свойства
		keyState0_Base = CurLevelObject.Data.Keys > 0;
		// Keys already stored on the level count as held: Keys = 2 marks keys 0 and 1 as base.
		keyState1_Base = CurLevelObject.Data.Keys > 1;
		keyState2_Base = CurLevelObject.Data.Keys > 2;


		//Обнуляемся
		bool PreKeyState0 = keyState0;
		// Previous states are kept so a change can be detected after the switch; a key turning off
		// also counts as a change.
		bool PreKeyState1 = keyState1;
		bool PreKeyState2 = keyState2;

		keyState0 = keyState1 = keyState2 = false;

		//Получаем сиюминутные свойства
		float IlandProgress = GetIlandProgressValue();
		// Grid fill as a fraction, compared against the level conditions here and turned into
		// percent at the end.
		IlandFilingPercent = boxGrid.GetFillingPercentage();

		switch (CurLevelObject.keyReceivingMode)
		{
			// Standard mode uses all three keys: key 0 from island level progress, keys 1 and 2
			// from grid fill against the level's two conditions.
			case LevelItem_Object.KeyReceiveQuest.Standart:
				{
					BoatButtonMessageController.Set_NextIlandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._3Params);
					UI_Info_CurrentLevel_Progress.sSetNextIslandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._3Params);


					//Проверяем и обновляем
					keyState0_CurRound = IlandProgress > 0.99f;
					// A key counts as held if it was earned before or is met in this round.
					keyState0 = keyState0_Base || keyState0_CurRound;
					nextIlandOpeningLevel = sGetNextIlandOpeningLevel();


					keyState1_CurRound = CurLevelObject.CheckCondition1(IlandFilingPercent);
					keyState1 = keyState1_Base || keyState1_CurRound;
					condition1Percent = CurLevelObject.GetCondition1() * 100f;


					keyState2_CurRound = CurLevelObject.CheckCondition2(IlandFilingPercent);
					keyState2 = keyState2_Base || keyState2_CurRound;
					condition2Percent = CurLevelObject.GetCondition2() * 100f;


					UI_GameStatsRoot.SetIlandProgress(IlandProgress, false);

					BoatHint.Set_CollectableInfo(CurLevelObject.GetCompletionRevard, keyState0 || keyState1 || keyState2);
					break;
				}
			// Level-only modes track key 0 alone; keys 1 and 2 stay false, and their round and
			// percentage fields keep their previous values. Random shows no reward in the hint.
			case LevelItem_Object.KeyReceiveQuest.Random:
			case LevelItem_Object.KeyReceiveQuest.SinOnlyLevel:
				{
					BoatButtonMessageController.Set_NextIlandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._LevelOnly);
					UI_Info_CurrentLevel_Progress.sSetNextIslandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._LevelOnly);

					keyState0_CurRound = IlandProgress > 0.99f;
					keyState0 = keyState0_Base || keyState0_CurRound;
					nextIlandOpeningLevel = sGetNextIlandOpeningLevel();


					UI_GameStatsRoot.SetIlandProgress(IlandProgress, false);

					if(CurLevelObject.keyReceivingMode == LevelItem_Object.KeyReceiveQuest.Random)
					{
						BoatHint.Set_CollectableInfo(null, false);
					}else
					{
						BoatHint.Set_CollectableInfo(CurLevelObject.GetCompletionRevard, keyState0);
					}
				}
				break;
			// Only key 1 counts here, and the bar shows fill relative to the condition: fill 0.3
			// against a condition of 0.6 gives 0.5, clamped to 1.
			case LevelItem_Object.KeyReceiveQuest.SinOnlyPercentage:
				{
					BoatButtonMessageController.Set_NextIlandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._PercentageOnly);
					UI_Info_CurrentLevel_Progress.sSetNextIslandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._PercentageOnly);

					keyState1_CurRound = CurLevelObject.CheckCondition1(IlandFilingPercent);
					keyState1 = keyState1_Base || keyState1_CurRound;
					condition1Percent = CurLevelObject.GetCondition1() * 100f;

					float ConditionValue = CurLevelObject.GetCondition1();
					float CurShowValue = Mathf.Clamp01(IlandFilingPercent / ConditionValue);
					UI_GameStatsRoot.SetIlandProgress(CurShowValue, false);
					
					BoatHint.Set_CollectableInfo(CurLevelObject.GetCompletionRevard, keyState1);
				}
				break;
			// Ww mode sets no key in this method; all three stay false, and the hint reflects
			// GlobalWwManager's round completion.
			case LevelItem_Object.KeyReceiveQuest.Ww:
				{
					BoatButtonMessageController.Set_NextIlandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._Ww);
					UI_Info_CurrentLevel_Progress.sSetNextIslandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode._Ww);
					BoatHint.Set_CollectableInfo(CurLevelObject.GetCompletionRevard, GlobalWwManager.sIsWwCompletedInRound());
					break;
				}

		}

		CheckInputConditionsForAdditionalBoatHighlights(OnAddScoreMessageMode, !(keyState0 == PreKeyState0), !(keyState1 == PreKeyState1), !(keyState2 == PreKeyState2));

		// Converted last, so the comparisons above use the fraction and readers of
		// sReadIslandStates get a percentage.
		IlandFilingPercent *= 100f;
	}

	/// <summary>
	/// Resolves CurLevelObject from lastGameData.Id and evaluates its conditions. Id -1 clears it,
	/// and an id not found in levelsDB leaves the previous object in place.
	/// </summary>
	private void UpdateMissionCompleteDirectivesNow()
	{
		if (lastGameData == null)
		{
			Debug.LogError("UpdateMissionCompleteDirectivesNow called without settings presented");
			return;
		}
		//Если первый уровень, то CurLevelObject = null
		if(lastGameData.Id != -1)
		{
			subUI_LevelItem_Mirror Aim = levelsDB.FindLevelMatch(lastGameData.Id);
			if(Aim != null)
			{
				CurLevelObject = Aim.CurSettings;
				CheckGameConditionsAndUpdateNow();
			}
		}else
		{
			CurLevelObject = null;
		}
	}
	#endregion

	#region GetData
	/// <summary>
	/// Same fraction as the level bar in UpdateScoresAfterLoad, not clamped, 0 without an instance.
	/// </summary>
	public static float sGetInandLevelPercentage()
	{
		if (instance == null)
		{
			return 0f;
		}

		int Dif = instance.score.NextLevelScore - instance.score.NextLevelScoreMin;
		int Cur = instance.score.curScore - instance.score.NextLevelScoreMin;

		return (float)Cur / (float)Dif;
	}

	public static int sGetPointsNeededForLevelUpgrade()
	{
		if (instance == null)
		{
			return 0;
		}

		return instance.score.NextLevelScore - instance.score.curScore;
	}


	public static int sGetBestScoreValue()
	{
		if (instance == null)
		{
			return 0;
		}

		return instance.score.bestScore;
	}

	public static int sGetCurrentScoreValue()
	{
		if (instance == null)
		{
			return 0;
		}

		return instance.score.curScore;
	}

	public static float sGetNextIlandProgress()
	{
		if (instance == null)
		{
			return 0;
		}

		// Clamped so levels beyond the requirement still report 1.
		return Mathf.Clamp01( (float) instance.score.Level / (float) instance.score.ToNextIlandMapLevelNeeded);
	}

	/// <summary>
	/// Level number shown on the UI at which the next island opens: 9 + IlandIndex + 1, so 10 on
	/// the first island, matching the display Level + 1.
	/// </summary>
	public static int sGetNextIlandOpeningLevel()
	{
		if (instance == null)
		{
			return 0;
		}

		return instance.score.ToNextIlandMapLevelNeeded + 1;
	}



	public static void sSimulateAddScore(int scoreValue)
	{
		instance.SimulateAddScore(scoreValue);
	}

	public static void sAddScore(int scoreValue)
	{
		instance.AddScore(scoreValue);
	}

	public static void sSimulateHideScore()
	{
		UI_GameStatsRoot.SetILevelProgress_Preview(0);
	}

	/// <summary>
	/// Ignored while AddingScoreLockMode is set during LoadIland. Negative values are allowed and
	/// lower the score.
	/// </summary>
	public void AddScore(int scoreValue)
	{
		if (AddingScoreLockMode)
			return;

		//На сколько мы повысили очки
		score.curScore += scoreValue;

		//Если мы повысили уровень
		if (score.curScore >= score.NextLevelScore)
		{
			// At most one level-up per call, even if the gain clears several thresholds. Example:
			// Level 1, Next 30, score 25 + 50 = 75 moves to Level 2 with Next 60; the next call
			// levels up again.
			score.Level++;

			// Passes the display level (Level + 1).
			DoTriggerLevelAchievements(score.Level + 1);

			GlobalWwManager.TryPostCurStage_LevelReaching(1);

			// Thresholds are moved before the hand is refilled and new cards are dealt.
			CalculateIlandParamsNow();//Расчет параметров новых уровней

			//Перемешиваем карточки
			HashedBuildingPanelController.MoveHashedCardsIntoHandNow();

			cardsController.DealCards(true);

			Statistics.sPlayNewLevelSound();

			UI_GameStatsRoot.sPlayNewLevelParticles();
		}

		//Если мы минусанули что-то то обнуляемся
		if (score.curScore < 0)
		{
			// Score never goes below zero.
			score.curScore = 0;
		}

		//Кнопка обновления минимального порога для таблички границ следующего уровня
		if(score.curScore < score.NextLevelScoreMin)
		{
			// Lowering the minimum after a loss keeps the progress fraction from going negative.
			score.NextLevelScoreMin = score.curScore;
		}

		//Обновляем лучший результат
		if(score.curScore > score.bestScore)
		{
			score.bestScore = score.curScore;
		}

		// true marks this as a score gain, so key changes can trigger the boat highlights.
		UpdateScoresAfterLoad(true);//обновляем очки
	}

	/// <summary>
	/// Preview only: computes the bar fraction the gain would give, clamped to 0..1, without
	/// changing score.
	/// </summary>
	public void SimulateAddScore(int scoreValue)
	{
		//На сколько мы повысили очки
		int cur_score = score.curScore + scoreValue;

		int Dif = score.NextLevelScore - score.NextLevelScoreMin;
		int Cur = cur_score - score.NextLevelScoreMin;

		UI_GameStatsRoot.SetILevelProgress_Preview(Mathf.Clamp01((float)Cur / (float)Dif));
	}

	public static bool sIsScoreCanUpgradeLevel(int scoreToAddValue)
	{
		if (instance == null)
		{
			return false;
		}

		int cur_score = instance.score.curScore + scoreToAddValue;

		if(cur_score >= instance.score.NextLevelScore)
		{
			return true;
		}
		return false;
	}



	/// <summary>
	/// Flag read through sIsHaveUnsavedProgress; LoadIland sets it and accepting a level clears it.
	/// </summary>
	private bool HasUnsavedProgress = false;
	bool AddingScoreLockMode;

	public static bool sIsHaveUnsavedProgress()
	{
		return instance.HasUnsavedProgress;
	}

	public static void sMarkAsHaveUnsavedProgress()
	{
		instance.HasUnsavedProgress = true;
	}

	public static void sMarkAsProgressSaved()
	{
		instance.HasUnsavedProgress = false;
	}

	#endregion

	#region SteamAchievements



	/// <summary>
	/// Fires achievements at display levels 10, 20, 30 and 40; the guard passes for any call from
	/// AddScore, since it is always given Level + 1.
	/// </summary>
	void DoTriggerLevelAchievements(int level)
	{
		if(score.Level != level - 1)
		{
			return;
		}

		switch (level)
		{
			case 10: SteamClient.scTriggerAchievement(SteamClient.ACH_LEVEL_10); break;
			case 20: SteamClient.scTriggerAchievement(SteamClient.ACH_LEVEL_20); break;
			case 30: SteamClient.scTriggerAchievement(SteamClient.ACH_LEVEL_30); break;
			case 40: SteamClient.scTriggerAchievement(SteamClient.ACH_LEVEL_40); break;
		}
	}
	#endregion
}
