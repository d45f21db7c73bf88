/*
 * Plain language data; Words maps text keys to this language's strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Language {
	public string Name;
	public int Id;
	public string LevelJsonName;
	public Dictionary<string, string> Words;
}
