/*
 * Language picker that waits for LocalizationManager to load its languages and then shows the
 * current one. PrevLang and NextLang step through the list with wraparound and change only the
 * shown text; AssignLang commits it to LocalizationManager. The confirm button is enabled only
 * while the shown language differs from MainLanguage, the one last committed.
 */
using Assets.SimpleLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class iUIOpt_LanguageController : MonoBehaviour
{
    public MonoBehaviour CoroutineRoot;
    [ReadOnly]
    public string MainLanguage;
    public TextMeshProUGUI CentralLanguage;
    public Button ConfirmButton;

    public void Awake()
    {
        // The coroutine runs on CoroutineRoot, so its life depends on that behaviour rather than
        // this one.
        CoroutineRoot.StartCoroutine(InitCoroutine());
    }

    private System.Collections.IEnumerator InitCoroutine()
    {
        yield return null;
        // Polls once per frame until at least one language is loaded.
        while (LocalizationManager.Languages.Count == 0)
            yield return null;

        string curLang = LocalizationManager.Language;

        CentralLanguage.text = curLang;
        MainLanguage = curLang;

        // Both values were just set equal, so the button starts disabled.
        ConfirmButton.interactable = CentralLanguage.text != MainLanguage;
    }

    public void PrevLang()
    {
        int idx = LocalizationManager.GetLanguageIndex(CentralLanguage.text);
        if (idx == -1)
        {
            throw new System.Exception("Language index in null");
        }

        // Wraps from the first entry to the last: with 3 languages, index 0 becomes 2.
        if(idx <= 0){
            idx = LocalizationManager.Languages.Count - 1;
        }else{
            idx--;
        }

        CentralLanguage.text = LocalizationManager.Languages[idx];

        ConfirmButton.interactable = CentralLanguage.text != MainLanguage;
    }

        public void NextLang()
    {
        int idx = LocalizationManager.GetLanguageIndex(CentralLanguage.text);
        if (idx == -1)
        {
            throw new System.Exception("Language index in null");
        }

        // Wraps from the last entry back to index 0.
        if(idx >= LocalizationManager.Languages.Count - 1){
            idx = 0;
        }else{
            idx++;
        }

        CentralLanguage.text = LocalizationManager.Languages[idx];

        ConfirmButton.interactable = CentralLanguage.text != MainLanguage;
    }

    public void AssignLang()
    {
        MainLanguage = CentralLanguage.text;
        // Always false right after the commit.
        ConfirmButton.interactable = CentralLanguage.text != MainLanguage;

        LocalizationManager.Language = CentralLanguage.text;
    }

    public void TryPlaySound()
    {
        // The hover sound plays only while a change is waiting for confirmation.
        if(ConfirmButton.interactable == false)
        {
            return;
        }

        Statistics.sPlayUi_HoverSound();
    }
}
