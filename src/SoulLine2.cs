/*
 * A Line subtype with no behaviour of its own beyond Line's.
 */
using UnityEngine;

public class SoulLine2 : Line
{
    public SoulLine2()
    {
    }
    protected override void Start()
    {
        base.Start();
    }
    public void Inicialize()
    {
    }
    protected override void Update()
    {
        base.Update();
    }
}
