/*
 * Applies a saved quality preference and device setup when the logo scene starts, then loads the
 * start game scene a few frames later, leaving the logo up briefly.
 */
using UnityEngine;

public class LogoInit : MonoBehaviour
{
    private int frameCount;

    private void Start()
    {
        this.configureQualitySettings();
        GameMgr.detectDeviceGen();
        ConfigureFog.configureShaders(ConfigureFog.DEFAULT_MIN_DEVICE_GEN_FOG);
        FileMgr.initDirectories();
    }

    private void Update()
    {
        this.frameCount++;
        // Frames 1 through 4 do nothing; only frame 5 triggers the load, once.
        if (this.frameCount != 1)
        {
            if (this.frameCount != 5)
            {
                return;
            }
            Application.LoadLevel(MyGameMgr.getStartGameSceneName());
        }
    }

    private void configureQualitySettings()
    {
        int qualityIndex;
        qualityIndex = 5;
        // Real-time shadows are set whatever quality is chosen.
        MyGameMgr.shadowMode = MyGameMgr.ShadowMode.REAL_TIME;
        // Stored values 2, 1 and 0 map to quality indexes 5, 4 and 3. A missing key defaults to 2,
        // and any other value keeps index 5. For example, a stored 1 gives index 4.
        int qualitySetting = PlayerPrefs.GetInt(GuiLauncher.CONFIG_QUALITY, 2);
        if (qualitySetting == 2)
        {
            qualityIndex = 5;
        }
        else
        {
            if (qualitySetting == 1)
            {
                qualityIndex = 4;
            }
            else
            {
                if (qualitySetting == 0)
                {
                    qualityIndex = 3;
                }
            }
        }
        MonoBehaviour.print("Setting quality level to index: " + qualityIndex + ", " + QualitySettings.names[qualityIndex]);
        QualitySettings.SetQualityLevel(qualityIndex, true);
    }
}
