using UnityEngine;
using System.Collections;
using UniRx;

/// <summary>
/// Keeps one arrow parented to transPath and launches it along the camera forward.
/// </summary>
public class WeaponShot : MonoBehaviour {

	//bulletObjPrefab - префав снаряда (стрелы)
	//transPath - корневой префаб и его трансформ бинда пули
	//idBullet - Id снаряда

	[Header("Setting and object")]

	private MainController main;
	public GameObject bulletObjPrefab;
	public Transform transPath;
	public int idBullet;
	public float forceShot;

	[Header("State")]

	public BoolReactiveProperty isActive;
	public GameObject headObj;
	public GameObject bulletObj;
	//Компонент снаряда
	public Arrow arrow;

	void OnEnable()
	{
		//Получение ссылки на основной класс
		main = MainController.Instance;

		// Restarted on every enable, since disabling the object stops its coroutines.
		StartCoroutine(crtCheckBullet());
	}

	//Периодическая проверка: при отсутствии снаряда и наличии патронов создает новый
	IEnumerator crtCheckBullet()
	{
		while(true)
		{
			// Checks twice a second, so a new arrow appears up to 0.5 s after a shot, only while
			// idBullet is in the inventory.
			if(arrow == null && main.inventar.inventarDictionary.ContainsKey(idBullet))
				Creat();
			yield return new WaitForSeconds(0.5f);
		}
	}

	//Сеттер состояния текущего снаряда
	private void Creat()
	{
		if(main.inventar.inventarDictionary.ContainsKey(idBullet))
		{
			//Создание префаба по ссылке
			bulletObj = CreatBullet();
		}
	}


	//Метод атаки выстрелом. Запускается из FPS_Controller вместе с запуском анимации
	public void attackShot()
	{
		//Проверка на пустой объект (не должен быть)
		if(arrow != null)
		{
			//Включение гравитации
			arrow.rigibody.isKinematic = false;
			// Drops kinematic mode so the velocity set below moves the arrow under physics.
			arrow.rigibody.useGravity = true;
			//Включение следа
			arrow.trail.enabled = true;

			//Снимаю привязку
			bulletObj.transform.SetParent(null);

			
			arrow.rigibody.velocity = main.CameraFPS.transform.forward * forceShot;
			
			arrow.Init();
			arrow.isFly = true;

			//Списание патронов
			main.inventar.RemoveItem(idBullet, 1);
			
			//Стираем ссылку на обязательное присутствие
			arrow = null;
		}
	}

	//Метод создания снаряда
	public GameObject CreatBullet()
	{
		//Создаем префаб
		GameObject tempPrefab = Instantiate(bulletObjPrefab);
		//Вставляем префаб в предопределенный путь
		tempPrefab.transform.parent = transPath;
		//Сбрасываем трансформ префаба
		tempPrefab.transform.localPosition = Vector3.zero;
		tempPrefab.transform.localScale = Vector3.one;
		// Zeroed so the arrow sits exactly on the bind point whatever the prefab transform.
		tempPrefab.transform.localRotation = Quaternion.Euler(Vector3.zero);

		//Для лучшей идентификации выбираем имя объкта
		tempPrefab.name = "bullet_" + Time.unscaledTime.ToString("F1");
		
		// The prefab may be saved inactive.
		tempPrefab.SetActive(true);

		//Сджвиг в локалку для поиска из вне без каких-либо условий - сам объект точно будет
		arrow = tempPrefab.GetComponent<Arrow>();

		//Маппинг скелетной модели
		headObj = tempPrefab.transform.Find("head").gameObject;

		return 	tempPrefab;
	}
}
