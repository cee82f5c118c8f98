using UnityEngine;

public class LogoInit : MonoBehaviour
{
    private int frameCount;

    private void Start()
    {
        this.configureQualitySettings();
        GameMgr.detectDeviceGen();
        ConfigureFog.configureShaders(3);
        FileMgr.initDirectories();
    }

    private void Update()
    {
        this.frameCount = this.frameCount + 1;
        // The start scene loads only on the fifth frame; every other frame does nothing.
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
        int num1;
        // Saved setting 2, 1 or 0 maps to quality index 5, 4 or 3, and any other value keeps 5, so
        // the project needs at least six quality levels.
        num1 = 5;
        MyGameMgr.shadowMode = MyGameMgr.ShadowMode.REAL_TIME;
        int num2 = PlayerPrefs.GetInt(GuiLauncher.CONFIG_QUALITY, 2);
        if (num2 == 2)
        {
            num1 = 5;
        }
        else
        {
            if (num2 == 1)
            {
                num1 = 4;
            }
            else
            {
                if (num2 == 0)
                {
                    num1 = 3;
                }
            }
        }
        MonoBehaviour.print(string.Concat(new object[]{"Setting quality level to index: ", num1, ", ", QualitySettings.names[num1]}));
        QualitySettings.SetQualityLevel(num1, true);
    }
}
