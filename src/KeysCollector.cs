using System;
using TMPro;
using CompleteProject;
using UnityEngine;

/// <summary>
/// The keys earned on the islands: the boat hands them over when the player travels on, and they
/// fly to the counter.
/// </summary>
public class KeysCollector : MonoBehaviour
{
    public static KeysCollector instance = null;

    [Serializable]
    public class KeysCollector_SerializationData
    {
        public int CollectedKeys;
    }

    public int CollectedKeys;

    public Transform BoatButton;
    public TextMeshProUGUI KeysCounterText;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The boat leaves once this round has won a key, or completed its wonder; the keys new in this
    /// round come along.
    /// </summary>
    public void OnBoatButtonClicked()
    {
        MainGameDataController.sReadIslandStatesForCurRound(out bool key0, out bool key1, out bool key2,
            out bool key0_Base, out bool key1_Base, out bool key2_Base,
            out float filling, out int nextIlandOpeningLevel, out float condition1Percent, out float condition2Percent);
        bool wwKey = GlobalWwManager.sIsWwCompletedInRound();
        if (!key0 && !key1 && !key2 && !wwKey)
        {
            return;
        }
        int newKeys = (key0 && !key0_Base ? 1 : 0) + (key1 && !key1_Base ? 1 : 0) + (key2 && !key2_Base ? 1 : 0) + (wwKey ? 1 : 0);
        MainGameDataController.sGoToNextIlandButtonClicked(() => CollectKeys(newKeys));
    }

    void CollectKeys(int count)
    {
        for (int i = 0; i < count; i++)
        {
            KeysPooler.instance.dGetNewInstanceOfGO().GetComponent<UI_Key>().Spawn(BoatButton, KeysCounterText.transform);
        }
        if (count > 0)
        {
            InterfaceAudioPlayer.sPlaySpentKeysSound();
        }
        CollectedKeys += count;
        UpdateCounter();
    }

    void UpdateCounter()
    {
        KeysCounterText.text = CollectedKeys.ToString();
    }

    public KeysCollector_SerializationData SerializeData()
    {
        KeysCollector_SerializationData result = new KeysCollector_SerializationData();
        result.CollectedKeys = CollectedKeys;
        return result;
    }

    /// <summary>
    /// Null data (a new island) keeps the keys of this session.
    /// </summary>
    public void DeSerializeData(KeysCollector_SerializationData inputData)
    {
        if (inputData != null)
        {
            CollectedKeys = inputData.CollectedKeys;
        }
        UpdateCounter();
    }
}
