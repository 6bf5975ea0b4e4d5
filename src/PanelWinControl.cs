/*
 * Holds two TextMeshPro text references and has no behavior of its own.
 */
using UnityEngine;
using DG.Tweening;
using TMPro; 
public class PanelWinControl : MonoBehaviour
{
    public TextMeshProUGUI TextCoinWin;
    public TextMeshProUGUI TextCoinBonusWin; 
   

}
