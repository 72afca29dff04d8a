/*
 * One loaded language: name, id, level file name and word table.
 */
using UnityEngine;
using System.Collections.Generic;

public class Language
{
    public string Name;
    public int Id;
    public string LevelJsonName;
    public Dictionary<string, string> Words;    
}
