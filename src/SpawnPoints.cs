/*
 * A Points subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.AI;

public class SpawnPoints : Points {
    
}
