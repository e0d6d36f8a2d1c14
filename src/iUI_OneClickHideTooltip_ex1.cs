/*
 * Click-to-hide tooltip that also hides itself in Awake when a file named "nocontrols.mode.ui"
 * exists, a path resolved against the process working directory.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.IO;

public class iUI_OneClickHideTooltip_ex1 : iUI_OneClickHideTooltip
{
    public void Awake()
    {
        if(File.Exists("nocontrols.mode.ui"))
        {
            gameObject.SetActive(false);
        }
    }
}
