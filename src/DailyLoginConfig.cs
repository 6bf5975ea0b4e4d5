/*
 * Asset for one daily-login reward; ItemDailyLogin switches on TypeItemDL and grants Number of
 * that kind.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DailyLogin",
     menuName = "DailyLogin/DailyLogin Config",
    order = 1)]
public class DailyLoginConfig : ScriptableObject
{
    public Sprite ImgIcon;
    public int Number;
    public TypeItemDailyLogin TypeItemDL;
}
