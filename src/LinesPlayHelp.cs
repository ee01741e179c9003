/*
 * Empty helper class with only a parameterless constructor and no state.
 */
using UnityEngine;

public class LinesPlayHelp
{
    public LinesPlayHelp()
    {
    }
}
