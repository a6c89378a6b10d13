/*
 * Behaves exactly as GetOrSetItem; both overrides only call the base.
 */
using UnityEngine;

// 第五关赶海人的拼图的开关
public class M5JigsawButton : GetOrSetItem {

    public override void Handle() {
        base.Handle();
    }

    public override void SmoothHandle() {
        base.SmoothHandle();
    }
}
