using System.Collections.Generic;

/// <summary>
/// Item id to count; an id with nothing left is removed.
/// </summary>
public class Inventar {
	public Dictionary<int, int> inventarDictionary = new Dictionary<int, int>();

	public void RemoveItem(int id, int count){
		inventarDictionary[id] -= count;
		if(inventarDictionary[id] <= 0){
			inventarDictionary.Remove(id);
		}
	}
}
