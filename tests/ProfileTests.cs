/*
 * A first boot gives 120 stamina, MaxLevel 1 and a single spell in slot 1 with no sword. A saved
 * coin count survives a second boot without duplicating the spell.
 */
using System.Linq;
using Xunit;

public class ProfileTests : GameTest
{
    [Fact]
    public void NewProfileGetsDefaultsAndReadsThemBack()
    {
        Host.Boot();
        Assert.Equal(120, CreatDataJson.SaveDataInfo.Stamina);
        Assert.Equal(1, CreatDataJson.SaveDataInfo.MaxLevel);
        var fireball = Assert.Single(CreatDataJson.ListDataEquip);
        Assert.Equal("spell", fireball.Type);
        Assert.Equal(1, fireball.SlotEquip);
        Assert.Equal(1, CreatDataJson.ChangeSpell1.Id);
        Assert.Null(CreatDataJson.ChangeSword);

        CreatDataJson.SaveDataInfo.Coin = 4321;
        CreatDataJson.SaveSetDataInfo();
        Host.Boot();
        Assert.Equal(4321, CreatDataJson.SaveDataInfo.Coin);
        Assert.Single(CreatDataJson.ListDataEquip);
        Assert.Equal(1, CreatDataJson.ChangeSpell1.Id);
    }
}
