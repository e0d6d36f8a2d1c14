/*
 * Runs the in-game menu as a singleton. It opens and closes the menu root (mainDataObject) and the
 * help panel, and locks or unlocks ESC and gameplay input through CentralInput as it does so.
 * Inside the menu, only one of the missions, options, collection, terminate and reset panels is
 * open at a time, and the matching tab button is highlighted by raising its image alpha.
 * EscPressedEvent decides between closing help, hiding the menu and showing it. A static hook on
 * Application.wantsToQuit cancels the first quit request and shows the terminate panel instead,
 * until Lock_QuitConfirmation is called. The static s* wrappers do nothing while no instance
 * exists.
 */
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(999999)]
public class ESC_Controller : MonoBehaviour
{

    public GameObject TerminateGamePanel, ResetGamePanel, OptionsPanel, CollectionPanel, HelpPanel, MissionsPanelRoot;

    //Only for ESCcontroller
    private bool bLock_QuitConfirmation = false;

    public static ESC_Controller instance = null;
    public GameObject mainDataObject;

    [Header("Colors in buttons")]
    public Image NewGameButton, SettingsButton, CollectionButton;
    /// <summary>
    /// Alpha for tab buttons that are not selected. ActiveButtonA is the alpha for the selected
    /// one.
    /// </summary>
    public float PassiveButtonA = 0.085f;
    public float ActiveButtonA = 0.12f;
    /// <summary>
    /// The first instance registers itself and opens the missions tab. Any later duplicate destroys
    /// its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            ShowMissonsPanel();
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }


    /// <summary>
    /// The menu starts closed, which also unlocks ESC input.
    /// </summary>
    void Start()
    {
        Hide();
    }

    /// <summary>
    /// The subscription is static and made once per run, independent of any instance. WantsToQuit
    /// looks up the instance only when a quit is requested.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void RunOnStart()
    {
        Application.wantsToQuit += WantsToQuit;
    }

    public void Lock_QuitConfirmation()
    {
        bLock_QuitConfirmation = true;
    }

    /// <summary>
    /// Returning false cancels the quit. With no instance, or after Lock_QuitConfirmation, the quit
    /// proceeds.
    /// </summary>
    public static bool WantsToQuit()
    {
        if (instance != null && !instance.bLock_QuitConfirmation)
        {
            instance.TerminateGamePanel.SetActive(true);
            return false;
        }
        else
        {
            return true;
        }
    }

    public static void sHide()
    {
        if (instance == null)
        {
            return;
        }
        instance.Hide();
    }
    public static void sShow()
    {
        if (instance == null)
        {
            return;
        }
        instance.Show();
    }

    public static void sShowMissionPanelNow()
    {
        if (instance == null)
        {
            return;
        }
        instance.Show();
        instance.ShowMissonsPanel();
    }

    /// <summary>
    /// Gameplay input is unlocked if either help or the menu was open; with both open, the unlock
    /// call simply runs twice. ESC input is unlocked in every case.
    /// </summary>
    public void Hide()
    {

        if (HelpPanel.activeSelf)
        {
            CentralInput.LockInGameInput(false);
        }
        if (mainDataObject.activeSelf)
        {
            CentralInput.LockInGameInput(false);
        }
        mainDataObject.SetActive(false);
        HelpPanel.SetActive(false);
        CentralInput.LockESCInput(false);
    }

    /// <summary>
    /// Only the menu root is toggled, so the sub-panel that was last selected stays selected.
    /// </summary>
    public void Show()
    {
        mainDataObject.SetActive(true);
        CentralInput.LockESCInput(true);
        CentralInput.LockInGameInput(true);
        CursorLockingSystem.sResetDragModeNow();
    }

    /// <summary>
    /// Help can open without the menu, and it locks input the same way the menu does.
    /// </summary>
    public void ShowHelp()
    {
        HelpPanel.SetActive(true);
        CentralInput.LockESCInput(true);
        CentralInput.LockInGameInput(true);
        CursorLockingSystem.sResetDragModeNow();
    }

    /// <summary>
    /// HideAllPanels resets every tab button to the passive alpha, and only then is the options
    /// button raised.
    /// </summary>
    public void ShowOptionsPanel()
    {
        HideAllPanels(OptionsPanel);
        OptionsPanel.SetActive(true);
        ActivateSettingsButton();
    }

    public void ChangeStateOptionsPanel()
    {
        if (OptionsPanel.activeSelf)
        {
            HideOptionsPanel();
        }
        else
        {
            ShowOptionsPanel();
        }
    }
    /// <summary>
    /// Closing options, or collection below, falls back to the missions tab. Closing missions
    /// leaves no tab open.
    /// </summary>
    public void HideOptionsPanel()
    {
        OptionsPanel.SetActive(false);
        DeActivateAllButtons();
        ShowMissonsPanel();
    }

    public void ShowCollectionPanel()
    {
        HideAllPanels(CollectionPanel);
        CollectionPanel.SetActive(true);
        ActivateCollectionButton();
    }

    public void ChangeStateCollectionPanel()
    {
        if (CollectionPanel.activeSelf)
        {
            HideCollectionPanel();
        }
        else
        {
            ShowCollectionPanel();
        }
    }
    public void HideCollectionPanel()
    {
        CollectionPanel.SetActive(false);
        DeActivateAllButtons();
        ShowMissonsPanel();
    }

    public void ShowMissonsPanel()
    {
        HideAllPanels(MissionsPanelRoot);
        MissionsPanelRoot.SetActive(true);
        ActivateNewGameButton();
    }

    public void ChangeStateMissionPanel()
    {
        if (MissionsPanelRoot.activeSelf)
        {
            HideMissionsPanel();
        }
        else
        {
            ShowMissonsPanel();
        }
    }

    public void HideMissionsPanel()
    {
        MissionsPanelRoot.SetActive(false);
        DeActivateAllButtons();
    }




    /// <summary>
    /// A null argument closes all five panels. HelpPanel is never touched here.
    /// </summary>
    public void HideAllPanels(GameObject excludeGo)
    {
        if (excludeGo != TerminateGamePanel)
        {
            TerminateGamePanel.SetActive(false);
        }
        if (excludeGo != ResetGamePanel)
        {
            ResetGamePanel.SetActive(false);
        }
        if (excludeGo != OptionsPanel)
        {
            OptionsPanel.SetActive(false);
        }
        if (excludeGo != MissionsPanelRoot)
        {
            MissionsPanelRoot.SetActive(false);
        }
        if (excludeGo != CollectionPanel)
        {
            CollectionPanel.SetActive(false);
        }
        DeActivateAllButtons();
    }

    /// <summary>
    /// With help open over the menu, only help closes and gameplay input is unlocked while the menu
    /// stays visible. With help open alone, everything is hidden. Without help, the menu toggles.
    /// </summary>
    public void EscPressedEvent()
    {
        if (HelpPanel.activeSelf)
        {
            if (mainDataObject.activeSelf)
            {
                HelpPanel.SetActive(false);
                CentralInput.LockInGameInput(false);
            }
            else
            {
                sHide();
            }
        }
        else
        {
            //In-game?
            if (mainDataObject.activeSelf)
            {
                sHide();
            }
            else
            {
                sShow();
            }
        }
    }

    /// <summary>
    /// A second help press behaves exactly like ESC, so help closes under the same rules.
    /// </summary>
    public void HelpPressedEvent()
    {
        if (HelpPanel.activeSelf)
        {
            EscPressedEvent();
        }
        else
        {
            ShowHelp();
        }
    }

    public static void sEscPressedEvent()
    {
        if (instance == null)
        {
            return;
        }
        instance.EscPressedEvent();
    }

    /// <summary>
    /// Only alpha is changed; the image's RGB is kept.
    /// </summary>
    private static void ChangeColorInObject(Image TargetImage, float targetColorA)
    {
        Color c = TargetImage.color;
        c.a = targetColorA;
        TargetImage.color = c;
    }


    /// <summary>
    /// These static helpers read instance without a null check, so they need a live instance.
    /// </summary>
    public static void ActivateNewGameButton()
    {
        DeActivateAllButtons();
        ChangeColorInObject(instance.NewGameButton, instance.ActiveButtonA);
    }

    public static void ActivateSettingsButton()
    {
        DeActivateAllButtons();
        ChangeColorInObject(instance.SettingsButton, instance.ActiveButtonA);
    }

    public static void ActivateCollectionButton()
    {
        DeActivateAllButtons();
        ChangeColorInObject(instance.CollectionButton, instance.ActiveButtonA);
    }



    public static void DeActivateAllButtons()
    {
        ChangeColorInObject(instance.NewGameButton, instance.PassiveButtonA);
        ChangeColorInObject(instance.SettingsButton, instance.PassiveButtonA);
        ChangeColorInObject(instance.CollectionButton, instance.PassiveButtonA);
    }
}
