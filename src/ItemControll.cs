/*
 * Base pickup: after each enable its collider stays off for half a second, and when it then
 * touches the Player it adds a copy of its item data to the saved inventory list and despawns.
 * Subclasses override the trigger to grant something else instead.
 */
using UnityEngine;
using System.Collections;

public class ItemControll : MonoBehaviour {
	public Items Infomations;

	private Collider2D _collider2D;

	void OnEnable ()
	{
		_collider2D = GetComponent<Collider2D>();
		// Keeps a freshly enabled item from being collected in its first half second.
		_collider2D.enabled = false;
		StartCoroutine (ActiveColider2D ());
	}

	IEnumerator ActiveColider2D ()
	{
		yield return new WaitForSeconds (.5f);
		_collider2D.enabled =true;
	}

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
         

            Items _iteminfo = new Items();
           

            _iteminfo.Id = Infomations.Id;
			_iteminfo.ItemName = Infomations.ItemName;
			_iteminfo.AddStamina = Infomations.AddStamina;
			_iteminfo.AddCoin = Infomations.AddCoin;
			_iteminfo.BuyCost = Infomations.BuyCost;
			_iteminfo.SellCost = Infomations.SellCost;
            CreatDataJson.ListDataItems.Add(_iteminfo);

            CreatDataJson.SaveSetDataItems();
            GameData.Instance.items.Despawn(transform);
        }
    }

}
