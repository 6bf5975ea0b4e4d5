/*
 * Acts as a damageable spawner: while GameData.Instance.CheckSwanpBee is on, it releases an
 * E4Controller in Checkmode every 5 seconds, one unit below itself, growing from zero scale over
 * 0.3 seconds. Hits count only while the flag is on; each one flashes the sprite and lowers
 * _healthy from MaxHealthy. At zero it decrements Dem and is despawned, and when Dem reaches zero
 * the flag is turned off, which stops spawning and damage on every spawner that checks it.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class E5Controller : ItemBase
{
    public int MaxHealthy = 10;
    private float _healthy;
    private float _time;
    private Coroutine Chage;


    private void OnEnable()
    {
        _healthy = MaxHealthy;
        _time = 0;
        GetComponent<SpriteRenderer>().color = Color.white;

    }

    private void Update()
    {
        if(!GameData.Instance.CheckSwanpBee) return;
        _time += Time.deltaTime;
        if (_time > 5)
        {
            SinhEnemy();
            _time = 0;
        }
    }

    private void SinhEnemy()
    {   
        var nv = PoolManager.Pools["enemy"].Spawn(TagAndPrefaps.Ins._enemy.E4);
        nv.transform.position =  transform.position + Vector3.down;
        nv.transform.localScale = Vector3.zero;
        nv.transform.DOScale(Vector3.one,0.3f);
        // Checkmode is set after Spawn; E4Controller clears it when the pooled enemy is disabled.
        nv.GetComponent<E4Controller>().Checkmode = true;
    }
    public override void XuLyHp(float _Dame)
    {
        if(!GameData.Instance.CheckSwanpBee) return;
        // A running flash is stopped first so two flashes don't mix their colours.
        if (Chage != null)
        {
           StopCoroutine(Chage);
        }
        Chage = StartCoroutine(DoiMau());
        base.XuLyHp(_Dame);
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Hit,transform.position,transform.rotation);
        _healthy -= _Dame;
        // Example: MaxHealthy 10 and hits of 3 leave 7, 4, 1 and then -2, so the fourth hit
        // despawns it.
        if (_healthy <= 0)
        {
            GameData.Instance.Dem -= 1;
            if (GameData.Instance.Dem <= 0)
            {
                GameData.Instance.CheckSwanpBee = false;
            }
            PoolManager.Pools["enemy"].Despawn(transform);
        }
    }

    /// <summary>
    /// Alternates red and white four times at the given interval, 0.8 seconds in all by default,
    /// and ends on white.
    /// </summary>
    IEnumerator DoiMau(float interval = 0.1f)
    {
        var spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(interval);
        spriteRenderer.color = Color.white;
        yield return new WaitForSeconds(interval);
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(interval);
        spriteRenderer.color = Color.white;
        yield return new WaitForSeconds(interval);
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(interval);
        spriteRenderer.color = Color.white;
        yield return new WaitForSeconds(interval);
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(interval);
        spriteRenderer.color = Color.white;
    }
}
