/*
 * Central lookup for interface objects. Awake finds the texts, health bar, joystick, weapon icon,
 * action buttons, money label, car controls and NPC marker by name or child index and stores them in static
 * fields. Other scripts then call UI's static methods without holding a reference. These methods
 * work only after this object's Awake has run. Start shows the money and starts Appodeal ads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Центральный скрипт для интерфейса. Задает значения текста интерфейсов
public class UI : MonoBehaviour
{
	private Transform t;
	public static Text bottomText; // На нем словарки
	public static Text topText; // выполнить задачу кст
	public static Text missionCompletedText;
	private static RectTransform healthbarRT;
	public static SimpleJoystick joystick; // Между прочим само их кинул сюда => так как он в глобальных ссылках
	private static GameObject actionButtons; // Объект кнопок интерфейса
	private static GameObject weapon, healthbar, marker;

	private static Image weaponImg;
	public static CarControls carControls;
	private static Text money;
	private static Transform markerT;

	/** Есть легкая проблемка. Раньше я работал на движке с собственным, а не с Unity-UI.
	 * Поэтому иерархии тяжко читать :(
	 * Ниже просто получаем все игровые объекты на сцене.
	  */


	private void Awake()
	{
		t = transform;

		Transform texts = t.Find("Texts");
		// The child order under "Texts" is fixed: 0 bottom, 1 top, 2 mission completed; reordering
		// the hierarchy swaps which field gets which text.
		bottomText = texts.GetChild(0).GetComponent<Text>();
		topText = texts.GetChild(1).GetComponent<Text>();
		missionCompletedText = texts.GetChild(2).GetComponent<Text>();

		healthbar = t.Find("HealthBar").gameObject;
		// The bar fill is the second child of "HealthBar", and its width is set by
		// UpdateHealthBar.
		healthbarRT = healthbar.transform.GetChild(1).GetComponent<RectTransform>();

		joystick = t.Find("Joystick").GetComponent<SimpleJoystick>();

		weapon = t.Find("Weapon").gameObject;
		weaponImg = weapon.GetComponent<Image>();

		actionButtons = t.Find("ActionButtons").gameObject;
		money = t.Find("Money").GetComponent<Text>();
		// Building CarControls hides that panel, so the car buttons start hidden.
		carControls = new CarControls();
		marker = GameObject.Find("NPCMarker");
		markerT = marker.transform;
		marker.SetActive(false);
	}

	private void Start()
	{
		UpdateMoney();
		AppodealAds.Unity.Api.Appodeal.initialize("YOUR_APPODEAL_APP_KEY", 133);
		AppodealAds.Unity.Api.Appodeal.show(8);
	}

	// Обновить healthbar по hp
	public static void UpdateHealthBar(int hp)
	{
		// The bar uses 1.5 width units per hp at a fixed height of 20, so 100 hp gives 150 wide
		// and 0 hp gives zero width.
		healthbarRT.sizeDelta = new Vector2(hp * 1.5f, 20);
	}

	// Включить/отключить joystick
	public static void SetControls(bool v, bool setPause = false, bool dialog = false)
	{
		// Only the joystick is toggled; the dialog flag is passed on to it.
		joystick.SetActive(v, dialog);
	}

	// Банер для монетизации
	public static void ShowBanner()
	{
		AppodealAds.Unity.Api.Appodeal.show(129);
	}

	// Показать маркер для NPC (желтый кругляш над головой NPC)
	public static void ShowMarker(Transform t = null)
	{
		if(t != null) {
			// берем параметры стены и ставим чутка выше
			Renderer r = t.GetComponentInChildren<Renderer>();
			// center.y plus full height plus 1.5 puts the marker half the object's height, plus
			// 1.5, above the top of the first child renderer's bounds; parenting then makes it
			// follow the NPC.
			markerT.position = r.bounds.center + Vector3.up * (r.bounds.size.y + 1.5f);
			markerT.parent = t;
			marker.SetActive(true);
		}
		else {
			// Unparenting on hide means the marker no longer follows, or is destroyed with, the
			// last NPC it marked.
			markerT.parent = null;
			marker.SetActive(false);
		}
	}

	// Обновить UI денег + сами деньги (мейкал кассу момэнт)
	public static void UpdateMoney()
	{
		money.text = Player.money + "$";
	}

	// Показать/спрятать весь UI
	public static void Show(bool v = true)
	{
		healthbar.SetActive(v);
		weapon.SetActive(v);
		money.enabled = v;
		actionButtons.SetActive(v);
		MiniMap.Show(v);
		if(!v) {
			joystick.OnPointerUp(new PointerEventData(EventSystem.current)); // джойстик не скрывается -> отпустить
			// Car controls are only hidden here; showing the UI again does not bring them back.
			carControls.SetActive(v);
		}
		joystick.enabled = v;
	}
}

// Controls for vehicles
public class CarControls
{
	public MobileInput gas, brake, left, right;
	private GameObject go;

	public CarControls()
	{
		// GameObject.Find returns only active objects, so "CarControls" must be active in the
		// scene when UI wakes; it is deactivated at the end.
		go = GameObject.Find("CarControls");
		gas = go.transform.Find("Gas").GetComponent<MobileInput>();
		brake = go.transform.Find("Brake").GetComponent<MobileInput>();
		left = go.transform.Find("Left").GetComponent<MobileInput>();
		right = go.transform.Find("Right").GetComponent<MobileInput>();
		go.SetActive(false);
	}

	public void SetActive(bool v)
	{
		go.SetActive(v);
	}
}
