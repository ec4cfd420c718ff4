/*
 * Groups an array of AIProfile entries into one data object.
 */
using UnityEngine;

public class AIData {
    public AIProfile[] profiles;
}
