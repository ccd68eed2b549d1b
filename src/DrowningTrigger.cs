/*
 * Passes trigger contacts from player-layer or car-layer colliders to the DrowningController on
 * this object or a parent. Entering sets and exiting clears either the surface or the underwater
 * flag, depending on type.
 */
using UnityEngine;

public class DrowningTrigger : ColliderTrigger {
    public enum Type {
        /// <summary>
        /// Collider below the level of the water
        /// </summary>
        UnderWater,
        /// <summary>
        /// Collider higher than the water
        /// </summary>
        Surface
    }

    public Type type;

    DrowningController controller;

    protected override void Awake() {
        base.Awake();
        // The controller is looked up once here, so it must already exist in the parent chain, and
        // later reparenting keeps the old reference.
        controller = GetComponentInParent<DrowningController>();
    }

    protected override void OnTriggerEnter(Collider c) {
        // Calling the base first keeps the ColliderTrigger events and logging firing for every
        // collider, including ones the masks below filter out.
        base.OnTriggerEnter(c);
        if (Utilities.IsMaskContainsLayer(controller.playerLayer, c.gameObject.layer) || Utilities.IsMaskContainsLayer(controller.carLayer, c.gameObject.layer)) {
            switch (type) {
                case Type.Surface:
                    controller.OnPlayerAboveWater(true, c);
                    break;
                case Type.UnderWater:
                    controller.OnPlayerUnderWater(true, c);
                    break;
            }
        }
    }

    protected override void OnTriggerExit(Collider c) {
        base.OnTriggerExit(c);
        if (Utilities.IsMaskContainsLayer(controller.playerLayer, c.gameObject.layer) || Utilities.IsMaskContainsLayer(this.controller.carLayer, c.gameObject.layer)) {
            switch (type) {
                case Type.Surface:
                    controller.OnPlayerAboveWater(false, c);
                    break;
                case Type.UnderWater:
                    controller.OnPlayerUnderWater(false, c);
                    break;
            }
        }
    }
}
