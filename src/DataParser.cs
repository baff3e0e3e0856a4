/*
 * Defines an outer ';' and an inner '|' separator character.
 */
using UnityEngine;

public class DataParser {
    const char outSeparanor = ';';
    const char innerSeparanor = '|';

}
