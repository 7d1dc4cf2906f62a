using UnityEngine;

/// <summary>
/// Sits on the tracked object and drives an on-screen label cloned from gt, which shows the
/// distance to the player.
/// </summary>
public class ScreanMarker : MonoBehaviour {
	bool _setA = false;

	//Пользовательские данные
	//объект который будет помечаться может быть и child
	Transform thisLocation;
	//обьёкт метка задаётся при инициализации
	public GameObject gt;
	//Автогенерируемые данные
	int d;
	//объект в сцене
	GameObject scrGameObject;
	//трансфомр сцентического объекта (для работы с позицией и т.п)
	Transform scrTransform;
	//дочерний текст объкта сцены
	GUIText dLabel;
	//главная камера сцены
	Camera thisCamera;
	//трансформ камеры для проверки относиелбьо сечния взгляда камеры
	Transform camTransform;
	//tramsform игрового объекта
	Transform playerTransform;
	//позиция обьекта транспортного средства на экране
	private Vector3 ScreenPosition;
	//флажок на отображение
	bool a = false;
	//размеры рабочей области камеры (экрана)
	float w, rx, ry, maxMV, minMV;
	int h;

	
	void Update ()
	{
		if (a)
		{
			d=(int)Vector3.Distance(playerTransform.position,thisLocation.position);
			// Closer than minMV hides the label. Only beyond maxMV is it shown again, so between
			// the two it keeps its last state.
			if(d<minMV)
			{
				SetA(false);
				return;
			}
			if(d>maxMV)SetA(true);
			//получаем положение обьекта в 2D
			ScreenPosition = thisCamera.WorldToScreenPoint(thisLocation.position);
			//корректируем координаты с учетом рабочей области камеры
			ScreenPosition.x = ScreenPosition.x / w;
			ScreenPosition.x -= rx;
			ScreenPosition.y = ScreenPosition.y / h;
			ScreenPosition.y -= ry;
			//задаём глубину обьекта как у сценического обьекта (в неработающей версии метод нестабилен)
			ScreenPosition.z = scrTransform.position.z;
			//фиксируев обьект в рамках окна

			//центрируем обьект метку
			ScreenPosition.x=Mathf.Clamp(ScreenPosition.x,0.1f,0.9f);
			// Keeps the label inside the screen: x 0.1–0.9, y 0.225–0.925 after the 0.075 lift.
			ScreenPosition.y=Mathf.Clamp(ScreenPosition.y,0.15f,0.85f)+0.075f;
			//корректируем попадание обьекта в середину видимого обзора камеры
			if (Vector3.Dot (camTransform.forward, camTransform.position - thisLocation.position) > 0) {
				ScreenPosition.x = 1 - ScreenPosition.x;
				ScreenPosition.y = 1 - ScreenPosition.y;
			}
			//ставим метку
			scrTransform.position = ScreenPosition;
			//растояние
			dLabel.text = d+" m";
		}
	}
	/// <summary>
	/// The label is a separate scene object and would otherwise outlive this marker; a marker that
	/// was set up makes a new one when it is enabled again.
	/// </summary>
	void OnEnable(){
		if (a) SteM();
	}
	void OnDisable(){
		if (scrGameObject) {
			Destroy (scrGameObject);
		}
	}
	void SetA(bool active){
		// Skips SetActive when the state is unchanged, since Update calls this every frame.
		if (active == _setA)return;
		scrGameObject.SetActive(active);
		_setA=active;
	}
	//метод расставляющий маркеры
	public void SetMarker (Transform location)
	{
		if( !gt )return;
		//установить  обьект на котрый будет помечен экранным маркером
		thisLocation = transform;
		thisLocation.parent = location;
		//у маркера такой трансформ как и у объекта который будет отслежиаться
		thisLocation.localPosition = Vector3.zero;
		// Setup is delayed 0.5 s and retried every 0.5 s until the player exists.
		Invoke("SteM",0.5f);
	}
	public void SteM(){
		
		PlayerHealth player=PlayerHealth.instance;
		if(!player)
		{
			//если нечего метить ожидаем прибытия метилемого
			Invoke("SteM",0.5f);return;	
		}
		float aspectR=(float)Screen.width/Screen.height;
		//получаем данные метки - её сценического обьекта и дочерных объектов для вывода текста и пр
		scrGameObject = Instantiate (gt);
		scrTransform=scrGameObject.transform;
		// Width is scaled by aspect ratio. At 16:9, 0.05625*1.778 = 0.1.
		scrTransform.localScale=new Vector3(0.05625f*aspectR,0.1125f,0.075f);
		//получаем данные камеры
		thisCamera = Camera.main;
		camTransform = thisCamera.transform;
		dLabel=scrTransform.gameObject.GetComponent<GUIText>();
		playerTransform=player.transform;
		
		minMV=MyGameManager.instance.minMV;
		maxMV=MyGameManager.instance.maxMV;
		
		w=thisCamera.pixelWidth;
		h=thisCamera.pixelHeight;
		rx=thisCamera.pixelRect.x*2;
		ry=thisCamera.pixelRect.y*2;
		SetA(true);
		// Update does nothing until this flag is set.
		a   = true;
		
	}
}
