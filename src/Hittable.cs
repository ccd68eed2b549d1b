/*
 * Lets any object receive a hit, given the weapon and the hitter.
 */
using UnityEngine;

public interface Hittable {

    void Hit (Weapon weapon, GameObject hitter);
}
