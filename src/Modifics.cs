/*
 * Holds a list of Modification values on a component for other code to read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Modifics : MonoBehaviour {
    public List<Modification> Modifications;
}
