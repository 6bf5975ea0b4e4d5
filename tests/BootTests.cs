/*
 * Checks the boot path end to end. A coin count saved during one boot must show on the main menu
 * after a second boot. The loading bar has to fill first: until then its play button cannot be
 * tapped and the menu stays hidden.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void LoadingBarFillsThenPlayOpensTheMenuWithTheSavedCoins()
    {
        Host.Boot();
        CreatDataJson.SaveDataInfo.Coin = 777;
        CreatDataJson.SaveSetDataInfo();
        // The second boot has to read the coins saved above, so 777 on the menu proves they were
        // stored.
        Host.Boot();
        var loading = Kit.Find("Canvas/PanelLoading").GetComponent<LoadingController>();

        Run("wait 0.5");
        Assert.InRange(loading.Loadding.fillAmount, 0.01f, 0.99f);
        Assert.StartsWith("nothing to tap", Run("tap Canvas/PanelLoading/BtnPlay"));
        Assert.False(Kit.Find("Canvas/PanelMainMenu").gameObject.activeSelf);

        Run("wait 3");
        Assert.Equal(1f, loading.Loadding.fillAmount, 3);
        Assert.True(loading.BtnPlay.activeSelf);
        Assert.False(loading.TextLoad.gameObject.activeSelf);

        Run("tap Canvas/PanelLoading/BtnPlay", "wait 1");
        Assert.False(loading.gameObject.activeSelf);
        var menu = Host.Show("Canvas/PanelMainMenu");
        Assert.Contains("_textCoin \"777\"", menu);
        Assert.Contains("_textStamina \"120\"", menu);
        Assert.Contains("SwordUI0", menu);
    }
}
