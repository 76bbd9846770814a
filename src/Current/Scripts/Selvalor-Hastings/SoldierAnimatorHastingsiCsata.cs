using UnityEngine;

[System.Serializable]
public class SoldierAnimatorHastingsiCsata : MonoBehaviour
{
	/* Hogyan azonosítja meg a katonákat:
	*  	A PARENT_OBJECT alatti objektumokat végignézi,
	*  	és a listában megkeresi az elnevezést.
	*  	Az elnevezéseket aláhúzásjellel szét lehet tagolni,
	*  	ilyenkor az első felének számnak kell lennie.*/
	public string[] objectNames = new string[0];
	
	/* Ezzel ellenőrizzük, hogy a szétválasztott elnevezésnek
	 * a második fele mit tartalmaz. */
	public virtual bool IsStringInArray(string s, string[] strings)
	{
		bool result = false;
		
		for(int i = 0; i < strings.Length; i++)
			if(strings[i] == s)
			{
				result = true;
				break;
			}
			
		return result;
	}

	/* Ezzel ellenőrizzük, hogy a szétválasztott elnevezésnek
	 * az első fele szám-e. */
	public virtual int TryParseInt(string s)
	{
		int result = 0;
		
		try
		{
			// Any input int.Parse rejects (null, non-digits, overflow) gives -1. A negative prefix
			// such as "-3" also fails the caller's "> -1" check, so only non-negative numbers
			// count as a prefix.
			result = int.Parse(s);
		}
		catch(System.Exception)
		{
			result = -1;
		}
		
		return result;
	}

	public LayerMask terrainLayerMask;
	
	/* Ennyit hozzáadunk a Raycast hatására felvett értékhez,
	 * ennek segítségével az asszimetrikus objektumok koptatást lehet kezelni. */
	public float yModifier = 0.0f;
	
	/* Az azonosított katonák fognak bele kerülni. */
	private Transform[] soldiers = new Transform[0];
	
	/* A hierarchiában ezen elnevezés alatt keresi a katonákat. */
	private string PARENT_OBJECT = "HastingsManagerObject";

	/* Onnantól számolja ki az aljzat magasságát.
	 * Ugyanis random helyeken felül vannak,
	 * és onnan egyenletesen ki vannak koptatva. */
	private float RAYCAST_DISTANCE = 1000.0f;
	
	public virtual void Awake()
	{
		CollectSoldiers();
	}
	
	public virtual void CollectSoldiers()
	{
		soldiers = new Transform[0];
		
		// Ha a hierarchiában létezik az objektum:
		GameObject parentObj = GameObject.Find(PARENT_OBJECT);
		if(parentObj){
			// fogjuk a komponenseit
			Component[] children = parentObj.GetComponentsInChildren(typeof(Transform));
			string childName;
			string[] splitName;
			
			// és mindegyiket végigiteráljuk
			foreach(Transform child in children){
				childName = child.gameObject.name;
				// Only names with exactly one underscore are split. "3_archer" is matched as
				// "archer", while "a_archer" and "1_2_archer" are matched by their full name.
				splitName = childName.Split('_');
				
				// ha aláhúzás van a nevében
				if(splitName.Length == 2)
				{
					// a nevéből kiszedjük az aláhúzás jel utáni részt.
					if(TryParseInt(splitName[0]) > -1)
						childName = splitName[1];
				}
				
				if(IsStringInArray(childName, objectNames))
				{
					// The list is built only here (from Awake). Soldiers created later are not
					// moved until CollectSoldiers runs again.
					System.Array.Resize(ref soldiers, soldiers.Length + 1);
					soldiers[soldiers.Length - 1] = child;
				}
			}
		}		
	}

	/* Ezt használjuk, mert ekkorra már végbe ment a transzformációs mátrixok kiértelmezése. */
	public virtual void LateUpdate()
	{
		for(int i = 0; i < soldiers.Length; i++)
		{
			RaycastHit hit;
			
			Vector3 tempPosition = soldiers[i].position;
			// The ray starts at a fixed height so it begins above the terrain wherever the soldier
			// currently stands.
			tempPosition.y = RAYCAST_DISTANCE;
			
			// Raycast, hogy mennyire van talajszinttől.
			if(Physics.Raycast(tempPosition, -Vector3.up, out hit, Mathf.Infinity, terrainLayerMask))
			{
				// Ground height is the start height minus the hit distance. A hit at 990 gives y =
				// 10 + yModifier. With no hit, the soldier keeps its position.
				float diff = RAYCAST_DISTANCE - hit.distance + yModifier;
				
				Vector3 newPosition = soldiers[i].position;
				newPosition.y = diff;
				
				soldiers[i].position = newPosition;
			}
		}
	}
}
