/*
 * Runs a three-wave enemy arena. When the player enters this trigger, the camera is clamped
 * between x 8 and 18 and wave 1 starts. Update then starts each later wave once
 * GameData.Instance.Dem is zero or below. The wave counter is kept both in the local turn field
 * and in GameData.Instance.turn, which is written at every step and read back in OnEnable, so
 * progress carries over when the object is re-enabled. Each SinhEnemy coroutine sets Dem and
 * Sluongturn, shows the round text and spawns its enemies from the pools one every 0.8 seconds.
 * After wave 3 the counter jumps to 6, which ends all further work in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ObjSpwanEnemy : MonoBehaviour
{
    /// <summary>
    /// Set when the player enters the trigger, and Update does nothing until it is true. OnEnable
    /// clears it, so a re-enabled arena waits for the player again.
    /// </summary>
    [SerializeField] private bool _checkin;
    /// <summary>
    /// Holds 0 before the player arrives, 1 to 3 for the current wave, and 6 once all waves are
    /// done.
    /// </summary>
    [SerializeField] private int turn;
    public int Sluongturn1;
    public int Sluongturn2;
    public int Sluongturn3;
    private void OnEnable()
    {
        turn = GameData.Instance.turn;
        _checkin = false;
    }
    private void Update()
    {
        // Returns early after the last wave, before the player has entered, or after a loss. The
        // step from turn 0 to 1 is made by the trigger, not here.
        if (turn >= 6 || !_checkin || GameData.Instance.IsLose)
        {
            return;
        }



        // Each wave coroutine refills Dem before its first yield, so the refill happens inside
        // StartCoroutine on this same frame. The next Update therefore cannot see the old zero and
        // skip a wave. A Sluongturn value of 0 leaves Dem at 0, so that wave is passed on the next
        // frame.
        if (turn == 1 && GameData.Instance.Dem <= 0)
        {

            turn = 2;
            GameData.Instance.turn = turn;
            StartCoroutine(SinhEnemy2());
        }
        else if (turn == 2 && GameData.Instance.Dem <= 0)
        {

            turn = 3;
            GameData.Instance.turn = turn;
            StartCoroutine(SinhEnemy3());
        }
        else if (turn == 3 && GameData.Instance.Dem <= 0)
        {

            turn = 6;
            GameData.Instance.turn = turn;
            transform.parent.GetComponent<GioiHanMap>().OnEnable();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !_checkin)
        {
            GameData.Instance.ProCamera2D.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().LeftBoundary = 8f;
            GameData.Instance.ProCamera2D.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().RightBoundary = 18f; ;
            _checkin = true;

            // Only a fresh arena starts wave 1 here. If turn was restored as 1 to 3, entry just
            // sets _checkin and Update carries on from that wave's Dem.
            if (turn == 0)
            {
                StartCoroutine(SinhEnemy1());
            }

        }
    }
    IEnumerator SinhEnemy1()
    {
        turn = 1;
        GameData.Instance.turn = turn;
        GameData.Instance.Dem = Sluongturn1;
        GameData.Instance.Sluongturn = Sluongturn1;
        GameData.Instance.TextRoundMis4.SetActive(true);
        GameData.Instance.Roundtext = "round1 :";

        // With Sluongturn1 set to 5, this builds "round1 :5/5".
        System.Text.StringBuilder strBd = new System.Text.StringBuilder();
        strBd.Append(GameData.Instance.Roundtext);
        strBd.Append(GameData.Instance.Dem);
        strBd.Append("/");
        strBd.Append(GameData.Instance.Sluongturn);

        GameData.Instance.TextRoundMis4.GetComponent<TMPro.TextMeshProUGUI>().text = strBd.ToString();
        for (int i = 0; i < Sluongturn1; i++)
        {
            // Picks a random x between 2 and 7 units right of this object at its y, with z 0 from
            // the two-argument constructor.
            Vector3 post = new Vector3(Random.Range(transform.position.x + 2, transform.position.x + 7), transform.position.y);

            PathologicalGames.PoolManager.Pools["effects"].Spawn(TagAndPrefaps.Ins._effects.EffectKhoiNo, post, Quaternion.identity);
            Transform Enemy = PathologicalGames.PoolManager.Pools["enemy"].Spawn(TagAndPrefaps.Ins._enemy.E1, post, Quaternion.identity);
            // Every spawned prefab, E2 and E3 included, is expected to carry an E1Controller, or
            // GetComponent returns null here.
            Enemy.GetComponent<E1Controller>().Checkmode = true;
            yield return new WaitForSeconds(0.8f);
        }


    }
    IEnumerator SinhEnemy2()
    {

        GameData.Instance.Dem = Sluongturn2;
        GameData.Instance.Sluongturn = Sluongturn2;
        GameData.Instance.TextRoundMis4.SetActive(true);
        GameData.Instance.Roundtext = "round2 :";

        System.Text.StringBuilder strBd = new System.Text.StringBuilder();
        strBd.Append(GameData.Instance.Roundtext);
        strBd.Append(GameData.Instance.Dem);
        strBd.Append("/");
        strBd.Append(GameData.Instance.Sluongturn);

        GameData.Instance.TextRoundMis4.GetComponent<TMPro.TextMeshProUGUI>().text = strBd.ToString();
        // The round text shows for 3 seconds before the first enemy of this wave appears, while
        // Dem already holds the full count.
        yield return new WaitForSeconds(3);
        for (int i = 0; i < Sluongturn2; i++)
        {
            Vector3 post = new Vector3(Random.Range(transform.position.x + 2, transform.position.x + 7), transform.position.y);

            PathologicalGames.PoolManager.Pools["effects"].Spawn(TagAndPrefaps.Ins._effects.EffectKhoiNo, post, Quaternion.identity);
            Transform Enemy = PathologicalGames.PoolManager.Pools["enemy"].Spawn(TagAndPrefaps.Ins._enemy.E2, post, Quaternion.identity);
            Enemy.GetComponent<E1Controller>().Checkmode = true;
            yield return new WaitForSeconds(0.8f);
        }

    }
    IEnumerator SinhEnemy3()
    {
        GameData.Instance.Dem = Sluongturn3;
        GameData.Instance.Sluongturn = Sluongturn3;
        GameData.Instance.TextRoundMis4.SetActive(true);
        GameData.Instance.Roundtext = "round3 :";

        System.Text.StringBuilder strBd = new System.Text.StringBuilder();
        strBd.Append(GameData.Instance.Roundtext);
        strBd.Append(GameData.Instance.Dem);
        strBd.Append("/");
        strBd.Append(GameData.Instance.Sluongturn);

        GameData.Instance.TextRoundMis4.GetComponent<TMPro.TextMeshProUGUI>().text = strBd.ToString();
        yield return new WaitForSeconds(3);
        for (int i = 0; i < Sluongturn3; i++)
        {
            // Wave 3 spreads its spawns wider, from 2 to 10 units right.
            Vector3 post = new Vector3(Random.Range(transform.position.x + 2, transform.position.x + 10), transform.position.y);

            PathologicalGames.PoolManager.Pools["effects"].Spawn(TagAndPrefaps.Ins._effects.EffectKhoiNo, post, Quaternion.identity);
            Transform Enemy = PathologicalGames.PoolManager.Pools["enemy"].Spawn(TagAndPrefaps.Ins._enemy.E3, post, Quaternion.identity);
            Enemy.GetComponent<E1Controller>().Checkmode = true;
            yield return new WaitForSeconds(0.8f);
        }
    }
    void SinhMiniBoss()
    {
        GameData.Instance.Dem = 1;
        PathologicalGames.PoolManager.Pools["effects"].Spawn(TagAndPrefaps.Ins._effects.EffectKhoiNo, transform.position, Quaternion.identity);
        Transform Enemy = PathologicalGames.PoolManager.Pools["enemy"].Spawn(TagAndPrefaps.Ins._enemy.MiniBoss1);
        Enemy.position = new Vector3(transform.position.x, transform.position.y, Enemy.position.z);
    }

    private void OnDisable()
    {
        // Stops a wave that is still spawning, and re-enabling does not restart that coroutine.
        StopAllCoroutines();
    }
}
