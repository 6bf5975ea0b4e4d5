/*
 * Treasure chest that opens when the player touches it and pays out one reward chosen by a
 * weighted roll. Start turns the per-reward percentages into cumulative thresholds once. SwapDo
 * then compares a single 0 to 100 roll against them in order. Coins and gems go straight into the
 * saved data; other rewards spawn Slg-counted pickup items. Update runs the Spine skeleton only
 * while the player is near, and OnEnable resets the chest to closed so a pooled chest can be
 * opened again.
 */
using System;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class ObChestController : ItemBase
{
   public enum OPTIONS
   {
      Common = 1,
      Epic = 2,
   }
   
   /// <summary>
   /// Percent chance of each reward, in the order SwapDo tests them. After Start, each field holds
   /// the running total up to and including itself.
   /// </summary>
   public float PhanTramCoin;
   public float PhanTramGem;
   public float X2Coin;
   public float Bread;
   public float Meats;
   public float Stamina;
   public float Healing;
   public float Bag;
   public float SuperBag;
   public float Treasure;
   public float Shard;

   /// <summary>
   /// How many of each reward SwapDo grants or spawns. The coin amount is random instead.
   /// </summary>
   public int SlgGem;
   public int SlgX2Coin;
   public int SlgBread;
   public int SlgMeats;
   public int SlgStamina;
   public int SlgHealing;
   public int SlgBag;
   public int SlgSuperBag;
   public int SlgTreasure;
   public int SlgShard;

   [SpineAnimation] public string Close;
   [SpineAnimation] public string Open;
   public bool active;
   private SkeletonAnimation _skeletonAnimation;
   /// <summary>
   /// Common selects the Obj18 lighting effect when the chest opens; any other value selects Obj19.
   /// </summary>
   public OPTIONS LsEquipments;
   private void Awake()
   {
      _skeletonAnimation = GetComponent<SkeletonAnimation>();
      _skeletonAnimation.loop = false;
   }
   void Start()
   {
      // Example: coin 30, gem 20 and x2coin 10 become thresholds 30, 50 and 60. Start runs once
      // per object, so re-enabling a pooled chest does not add them up a second time.
      PhanTramGem += PhanTramCoin;
      X2Coin += PhanTramGem;
      Bread += X2Coin;
      Meats += Bread;
      Stamina += Meats;
      Healing += Stamina;
      Bag += Healing;
      SuperBag += Bag;
      Treasure += SuperBag;
      Shard += Treasure;
   }
   private void OnEnable()
   {
      active = false;
      _skeletonAnimation.enabled = false; 
      _skeletonAnimation.AnimationName = Close;
   }
   public virtual void Update()
   {
      var diff =
         Math.Abs(transform.position.x - PlayerController.Ins.transform.position.x);
      // Within 6 units horizontally the skeleton animates; beyond 6 it is paused. At exactly 6
      // nothing changes.
      if (diff < 6 && !active)
      {
         active = true;
         _skeletonAnimation.enabled = true;
      }
      else if (active && diff > 6)
      {
         active = false;
        _skeletonAnimation.enabled = false;
      }

   }
   public void SwapDo()
   {
      SoundController.Instance.PlaySound(SoundController.Instance.Sound.obj_Chest_epicchest_open_sfx);
      // An already open chest grants nothing more; only OnEnable sets it back to Close.
      if (_skeletonAnimation.AnimationName == Open)
      {
         return;
      }
      _skeletonAnimation.AnimationName = Open;
      GameData.Instance.effects.Spawn(LsEquipments == OPTIONS.Common ? TagAndPrefaps.Ins._effects.Obj18_Lighting
         : TagAndPrefaps.Ins._effects.Obj19_Lighting, transform.position + Vector3.up * 0.3f, Quaternion.identity);

      // roll is a float from 0 to 100, and the first threshold it does not exceed wins. With
      // thresholds 30, 50 and 60, a roll of 42 gives gems and a roll of 55 gives x2coin. If the
      // last threshold, Shard, is below 100, higher rolls give nothing.
      var roll = UnityEngine.Random.Range(0f, 100f);
      if (roll <= PhanTramCoin)
      {
         var txt = GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.textDame);
         txt.transform.localPosition = transform.position + Vector3.up * 1;
         // The integer Range excludes its upper bound, so this gives 500 to 1000 coins.
         var coin =UnityEngine.Random.Range(500, 1001);
         txt.GetChild(0).GetComponent<TextMesh>().text = coin + " coin";
         // Coin is saved straight away, and listeners are told the new total.
         CreatDataJson.SaveDataInfo.Coin += coin;
         CreatDataJson.SaveSetDataInfo();
         GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
      }

      else if (roll <= PhanTramGem)
      {
         var txt = GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.textDame);
         txt.transform.localPosition = transform.position + Vector3.up * 1;
         txt.GetChild(0).GetComponent<TextMesh>().text = SlgGem + " gem";
         CreatDataJson.SaveDataInfo.Gem += SlgGem;
         CreatDataJson.SaveSetDataInfo();
         GameData.Instance.OnGemChanged?.Invoke(CreatDataJson.SaveDataInfo.Gem);
      }
      else if (roll <= X2Coin)
      {
         // Each item is spawned from the pool half a unit above the chest and thrown up at speed 4
         // to 6 with a random sideways push. A count of zero spawns nothing.
         for (int i = 0; i < SlgX2Coin; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.x2coin);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(4f, 6f));
         }
      }
      else if (roll <= Bread)
      {
         for (int i = 0; i < SlgBread; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.bread);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(4f, 6f));
         }
      }
      else if (roll <= Meats)
      {
         for (int i = 0; i < SlgMeats; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.meats);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(4f, 6f));
         }

      }

      else if (roll <= Stamina)
      {
         for (int i = 0; i < SlgStamina; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.stamina);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(4f, 6f));
         }

      }

      else if (roll <= Healing)
      {
         for (int i = 0; i < SlgHealing; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.I3);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(4f, 6f));
         }

      }

      else if (roll <= Bag)
      {
         for (int i = 0; i < SlgBag; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.bag);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            // The bag, super bag, treasure and shard rewards use a wider sideways spread, up to
            // 1.5.
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(4f, 6f));
         }
      }
      else if (roll <= SuperBag)
      {
         for (int i = 0; i < SlgSuperBag; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.superbag);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(4f, 6f));
         }
      }
      else if (roll <= Treasure)
      {
         for (int i = 0; i < SlgTreasure; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.tres);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(4f, 6f));
         }
      }
      else if (roll <= Shard)
      {
         for (int i = 0; i < SlgShard; i++)
         {
            var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.Shard1);
            item.transform.position = transform.position + Vector3.up * 0.5f;
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(4f, 6f));
         }
      }

   }
   private void OnTriggerEnter2D(Collider2D collider2D)
   {
      if (collider2D.CompareTag("Player"))
      {
         // Any player contact opens the chest; later contacts reach SwapDo's early return.
         SwapDo();
      }
   }


}
