using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Damage per target type from damageList; types not listed use damageDefault.
/// </summary>
public class WeaponItem : MonoBehaviour {
	[System.Serializable]
	public class Damage
	{
		public SceneObject.Type type;
		public float damage;
	}
	//инспекторный список урона
	public List<Damage> damageList;
	//дефлотный урон
	public float damageDefault = 10;

	//Номер спрайта кнопки на вспомогательном канвасе стрельбы
	public int numButtonSprite;
}
