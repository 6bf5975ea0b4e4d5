/*
 * Spins SpriteTrans on z every physics step by Id times 10 times the step length, wrapped into the
 * range 0 to 360 degrees.
 */
using UnityEngine;

public class ObsWoodenSwitch : ObsController
{
    public Transform SpriteTrans;
    private void FixedUpdate()
    {
        float z = Mathf.Repeat(Id * 10 * Time.deltaTime + SpriteTrans.localEulerAngles.z, 360);
        SpriteTrans.localEulerAngles = new Vector3(SpriteTrans.localEulerAngles.x, SpriteTrans.localEulerAngles.y, z);

    }
}
