/*
 * Base class for a treasure box opening panel. It provides coroutines that animate the box, lay
 * out ten reward icons and unlock the back button. RandomItem, Buy1 and Buy10 are virtual: here
 * RandomItem does nothing and the Buy methods only lock the back button. A draw calls
 * RandomProbability to set IndexRandom, then CrtSpawn saves that reward through AddTreasure and
 * flies its icon into place. Icons are kept in ListallObj and returned to the pool on disable,
 * which BackClick triggers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine.Unity;
using DG.Tweening;
using System.Collections.Generic;
public class OpenboxParent : MonoBehaviour
{
    public enum TypeTreasure
    {
        None,
        Item,
        Equip,
        GuradianShard,
        Coin,
        Gem,
        Guradian
    }
    public TreasureProbabilityConfig Probability;
    public RectTransform Box;
    public SkeletonGraphic Anim;
    public int IndexRandom;
    public PanelTreasureControl PanelTreasure;
    public Button BtnBacks;
    public bool isReset;
    public TypeTreasure typeTreasure;
    public List<GameObject> ListEquip;
    public List<GameObject> ListGuradianShard;
    public List<GameObject> ListallObj;
    /// <summary>
    /// Indices into the matching object list that count as rare. The array entry at the same
    /// position holds each one's acceptance percent.
    /// </summary>
    public List<int> ListItemQuyHiem;
    public List<int> ListShardQuyHiem;
    public List<int> ListEquipQuyHiem;
    public int[] ArrProbabilityItem;
    public int[] ArrProbabilityEquip;
    public int[] ArrProGuraShard;
    public virtual void OnEnable()
    {
        // Undoes CrtMove's lift and shrink, so each opening starts from the centre at full size.
        Box.anchoredPosition = Vector2.zero;
        Box.transform.localScale = Vector3.one;
    }
    public virtual void Buy1()
    {
        // Back stays locked until CrtRandom finishes or ResetButton runs.
        BtnBacks.interactable = false;
    }
    public virtual void Buy10()
    {
        BtnBacks.interactable = false;
    }
    public IEnumerator CrtMove(float second)
    {
        Anim.AnimationState.SetAnimation(0, "Active", false);
        yield return new WaitForSeconds(second);
        // The box rises 150 units over 0.25 s and then shrinks to 0.8 over 0.15 s. The coroutine
        // ends after 0.2 s, while these tweens are still running.
        Box.DOAnchorPos(new Vector2(Box.anchoredPosition.x, Box.anchoredPosition.y + 150), 0.25f).OnComplete(() =>
        {
            Box.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.15f);
        });
        yield return new WaitForSeconds(0.2f);
    }

    public IEnumerator ResetButton(float second)
    {
        yield return new WaitForSeconds(second);
        BtnBacks.interactable = true;
    }
    public void BackClick()
    {
        Anim.AnimationState.SetAnimation(0, "Prepare", false);
       // Deactivating runs OnDisable, which despawns every spawned icon.
       gameObject.SetActive(false);
    }
    public virtual void  OnDisable()
    {
        DisiableObject();
    }
    public IEnumerator CrtSpawn(float second, Vector2 posEnd, GameObject prefabs, List<GameObject> listObj, TypeTreasure _type)
    {
        yield return new WaitForSeconds(second);
        Transform _item = GameData.Instance.prefaps.Spawn(prefabs, Vector2.zero, Quaternion.identity);
        // This reads IndexRandom from the latest RandomProbability call, so that call must come
        // first. The reward is saved before its icon appears.
        AddTreasure(_type, listObj[IndexRandom]);
        _item.GetComponent<Image>().sprite = listObj[IndexRandom].GetComponent<SpriteRenderer>().sprite;
        _item.transform.SetParent(transform);
        _item.transform.localScale = Vector3.one;
        ListallObj.Add(_item.gameObject);
        RectTransform rect = _item.GetComponent<RectTransform>();
        // Icons start at (0, 200) in the panel, fly to posEnd in 0.5 s, then begin spinning from
        // zero rotation.
        rect.anchoredPosition = new Vector2(0, 200);
        rect.DOAnchorPos(posEnd, 0.5f).OnComplete(() =>
        {
            _item.GetComponent<ItemRotate>().isRotate = true;
            _item.eulerAngles = Vector3.zero;
        });
    }
    public virtual IEnumerator CrtRandom(float second)
    {
        // Waits for the box animation, then places ten rewards, one per interval of second
        // seconds.
        yield return new WaitForSeconds(0.65f);
        int i = 0;
        Vector2 vtPos = new Vector2(-400, 0);
        while (i < 10)
        {
            RandomItem(vtPos);
            yield return new WaitForSeconds(second);
            // Example: slots 0 to 4 get x = -400, -200, 0, 200 and 400 at y = 0. After the fifth
            // slot the position jumps to (-600, -150), and the +200 step puts slots 5 to 9 at -400
            // to 400 on a lower row. The jump only happens if isReset is false on entry.
            if (i > 3 && !isReset)
            {
                isReset = true;
                vtPos = new Vector2(-600, -150);
            }
            i++;
            vtPos.x += 200;
            if (i >= 10)
            {
                // Back unlocks once the tenth reward has been placed.
                BtnBacks.interactable = true;
            }
        }
    }
    public void RandomProbability(List<GameObject> ListObj, List<int> ListQuyHiem, int[] arrPro)
    {
        // Rejection sampling: an index picked uniformly is accepted at once unless it is rare. A
        // rare index is kept with a chance of its arrPro percent and is otherwise redrawn.
        // Example: with 4 objects and index 2 rare at 10, each round accepts with 0.75 + 0.025, so
        // index 2 comes out about 1 in 31 times. If every index is rare with percent 0, the loop
        // never ends.
        while (true)
        {
            int indexRan = Random.Range(0, ListObj.Count);
            if (ListQuyHiem.Contains(indexRan))
            {
                int indexLs = ListQuyHiem.IndexOf(indexRan);
                float x = Random.Range(0f, 100f);
                if (x < arrPro[indexLs])
                {
                    IndexRandom = indexRan;
                    break;
                }
            }
            else
            {
                IndexRandom = indexRan;
                break;
            }
        }
    }
    /// <summary>
    /// Same draw as above, but only the Count of the int list is used, so IndexRandom is a position
    /// in that list.
    /// </summary>
    public void RandomProbability(List<int> ListObj, List<int> ListQuyHiem, int[] arrPro)
    {
        while (true)
        {
            int indexRan = Random.Range(0, ListObj.Count);
            if (ListQuyHiem.Contains(indexRan))
            {
                int indexLs = ListQuyHiem.IndexOf(indexRan);
                float x = Random.Range(0f, 100f);
                if (x < arrPro[indexLs])
                {
                    IndexRandom = indexRan;
                    break;
                }
            }
            else
            {
                IndexRandom = indexRan;
                break;
            }
        }
    }
    public void AddTreasure(TypeTreasure _type, GameObject obj, int valueCG = 0)
    {
        switch (_type)
        {
            case TypeTreasure.Item:
                ItemControll itemControll = obj.GetComponent<ItemControll>();
                // Copies the item's info into a new save record, appends it and writes the item
                // list straight away.
                var Items = new Items();
                Items.Id = itemControll.Infomations.Id;
                Items.ItemName = itemControll.Infomations.ItemName;
                Items.AddStamina = itemControll.Infomations.AddStamina;
                Items.AddCoin = itemControll.Infomations.AddCoin;
                Items.BuyCost = itemControll.Infomations.BuyCost;
                Items.SellCost = itemControll.Infomations.SellCost;

                CreatDataJson.ListDataItems.Add(Items);
                CreatDataJson.SaveSetDataItems();
                break;
            case TypeTreasure.Equip:
                EquipController EquipmentController = obj.GetComponent<EquipController>();
                var Equipments = new Equipments();
                Equipments.Id = EquipmentController.Infomations.Id;
                Equipments.Type = EquipmentController.Infomations.Type;
                Equipments.Rate = EquipmentController.Infomations.Rate;
                Equipments.ItemName = EquipmentController.Infomations.ItemName;
                Equipments.Class = EquipmentController.Infomations.Class;
                Equipments.LevelEquipment = EquipmentController.Infomations.LevelEquipment;
                Equipments.AddHp = EquipmentController.Infomations.AddHp;
                Equipments.AddDame = EquipmentController.Infomations.AddDame;
                Equipments.AddAttackSpeed = EquipmentController.Infomations.AddAttackSpeed;
                Equipments.AddMoveSpeed = EquipmentController.Infomations.AddMoveSpeed;
                Equipments.BuyCost = EquipmentController.Infomations.BuyCost;
                Equipments.SellCost = EquipmentController.Infomations.SellCost;

                CreatDataJson.ListDataEquip.Add(Equipments);
                CreatDataJson.SaveSetDataEquip();
                break;
            case TypeTreasure.Coin:
                // Coin is saved first, then a snapshot of coin, gem and stamina is posted with
                // BuyCoinSuccess.
                CoinGem CoinGem = new CoinGem();
                CreatDataJson.SaveDataInfo.Coin += valueCG;
                CreatDataJson.SaveSetDataInfo();
                CoinGem.Coin = CreatDataJson.SaveDataInfo.Coin;
                CoinGem.Gem = CreatDataJson.SaveDataInfo.Gem;
                CoinGem.Stamina = CreatDataJson.SaveDataInfo.Stamina;
                this.PostEvent(EventID.BuyCoinSuccess, CoinGem);
                break;
            case TypeTreasure.Gem:
                CreatDataJson.SaveDataInfo.Gem += valueCG;
                // Gem posts only the amount added, and saves after posting.
                this.PostEvent(EventID.BuyGemSucess, valueCG);
                CreatDataJson.SaveSetDataInfo();
                break;
            case TypeTreasure.Guradian:
                break;
            case TypeTreasure.GuradianShard:
                break;
        }
    }
    public void DisiableObject()
    {
        for (int i = 0; i < ListallObj.Count; i++)
        {
            GameData.Instance.prefaps.Despawn(ListallObj[i].transform);
        }
        ListallObj.Clear();
    }
    public virtual void RandomItem(Vector2 _vtPos)
    {

    }


}
