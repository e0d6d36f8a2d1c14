using UnityEngine;

/// <summary>
/// This runs late, and PlayListPlayer.instance must already exist when Start calls it.
/// </summary>
[DefaultExecutionOrder(20000)]
public class Main_PlayList_Player : MonoBehaviour
{
    public PlayList Main_PlayList;

    // Start is called before the first frame update
    void Start()
    {
        PlayListPlayer.instance.Play_PlayList(Main_PlayList);
        
    }

  
}
