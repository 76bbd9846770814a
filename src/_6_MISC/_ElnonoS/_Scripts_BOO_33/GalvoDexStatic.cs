/*
 * Static helpers shared across the viewer: they look up objects by name under a parent or under a
 * named canvas root, list and destroy direct children, search and compact arrays, shuffle sibling
 * order, convert and format strings, mirror text alignment for right-to-left languages, and shrink
 * a UI Text's font until a string fits its rect. GetChildGameObjects returns only direct children
 * and underlies DestroyAllChildren and RandomizeChildIndex. OrderArray squeezes nulls out of an
 * array and is used by the shuffle when the first child is skipped. RandomizeChildIndex and
 * RevereseTextAlignment fetch scene components with FindObjectOfType, so those components must
 * exist when they run.
 */
using System;

public static partial class m3DStatic {

	/// <summary>
	/// Returns one slot per requested name, in the same order as nameArray, searching the parent
	/// itself and all descendants, inactive ones included. A name with no match leaves its slot
	/// null. The inner loop never breaks, so a name held by several objects resolves to the last
	/// match in the order GetComponentsInChildren returns them.
	/// </summary>
	public static UnityEngine.GameObject[] FindObject(UnityEngine.GameObject parent, string[] nameArray)
	{
		UnityEngine.GameObject[] tmpObjectArray = new UnityEngine.GameObject[nameArray.Length];
		UnityEngine.Transform[] trs = parent.GetComponentsInChildren<UnityEngine.Transform>(true);//include inactive items
		for(int i = 0; i < nameArray.Length; i++)
		{
			for(int n = 0; n < trs.Length; n++)
			{
				if(trs[n].name == nameArray[i])
				{
					tmpObjectArray[i] = trs[n].gameObject;
				}
			}
		}
		return tmpObjectArray;
	}
	
	/// <summary>
	/// Single-name variant: stops at the first match among the parent and its descendants, inactive
	/// ones included, and returns null when nothing matches.
	/// </summary>
	public static UnityEngine.GameObject FindObject(UnityEngine.GameObject parent, string name)
	{
		UnityEngine.GameObject OBJ = null;
		UnityEngine.Transform[] trs = parent.GetComponentsInChildren<UnityEngine.Transform>(true);//include inactive items
		for(int n = 0; n < trs.Length; n++)
		{
			if(trs[n].name == name)
			{
				OBJ = trs[n].gameObject;
				break;
			}
		}
		return OBJ;
	}

	/// <summary>
	/// Searches only under the root found by GameObject.Find, which skips inactive objects. The
	/// result is null if that root is absent or inactive; otherwise it is the first descendant with
	/// the name, inactive ones included.
	/// </summary>
	public static UnityEngine.GameObject FindObject(string name)
	{
		UnityEngine.GameObject canvasRoot = UnityEngine.GameObject.Find("galvoDexFreeViewCanvas") ;
		UnityEngine.GameObject OBJ = null;
		if(canvasRoot!=null)
		{
			UnityEngine.Transform[] trs = canvasRoot.GetComponentsInChildren<UnityEngine.Transform>(true);//include inactive items
			for(int n = 0; n < trs.Length; n++)
			{
				if(trs[n].name == name)
				{
					OBJ = trs[n].gameObject;
					break;
				}
			}
		}
		return OBJ;
	}
	
	/// <summary>
	/// Destroys each direct child; deeper descendants go with their parents. Destroy is deferred to
	/// the end of the frame, so childCount still shows the old count until then.
	/// </summary>
	public static void DestroyAllChildren(UnityEngine.GameObject parent)
	{
		UnityEngine.Transform[] allChildren = (UnityEngine.Transform[])((GetChildGameObjects(parent, true)));
		
		for(int i = 0; i < allChildren.Length; i++)
		{
			UnityEngine.Object.Destroy(allChildren[i].gameObject) ;
		}
	}
	
	/// <summary>
	/// Spares the first head children and the last tail children. Example: with 5 children, head 1
	/// and tail 2, only indices 1 and 2 are destroyed. If head is at least Length minus tail,
	/// nothing is destroyed.
	/// </summary>
	public static void DestroyAllChildren(UnityEngine.GameObject parent, int head, int tail)
	{
		UnityEngine.Transform[] allChildren = (UnityEngine.Transform[])((GetChildGameObjects(parent, true)));
		
		for(int i = head; i < allChildren.Length-tail; i++)
		{
			UnityEngine.Object.Destroy(allChildren[i].gameObject) ;
		}
	}
	
	/// <summary>
	/// Collects direct children only, in sibling order, as a Transform[] or a GameObject[]
	/// depending on returnTransform; the array not requested stays empty. The return type is
	/// object, so callers cast to the matching array type. A parent with no children yields an
	/// empty array, not null.
	/// </summary>
	public static object GetChildGameObjects(UnityEngine.GameObject parent, bool returnTransform)
	{
		UnityEngine.GameObject[] ga = new UnityEngine.GameObject[0];

		UnityEngine.Transform[] tra = new UnityEngine.Transform[0];

		int totalChildren = parent.transform.childCount;
		for(int i = 0; i < totalChildren; i++)
		{
			if(returnTransform)
			{
				 tra = (UnityEngine.Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Transform), ((System.Array)(tra) ), ((System.Array)(new UnityEngine.Transform[]{parent.transform.GetChild(i)}) ));
			}
			else
			{
				 ga = (UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), ((System.Array)(ga) ), ((System.Array)(new UnityEngine.GameObject[]{parent.transform.GetChild(i).gameObject}) ));
			}


		}
		object result;
		if(returnTransform)
		{
			result = tra;
		}
		else
		{
			result = ga;
		}
		return result;
	}
	
	/// <summary>
	/// Same as GetChildGameObjects, but keeps only direct children whose name contains keyword as a
	/// case-sensitive, ordinal substring. An empty keyword matches every child.
	/// </summary>
	public static object GetChildGameObjectsByName(UnityEngine.GameObject parent, bool returnTransform, string keyword)
	{
		UnityEngine.GameObject[] ga = new UnityEngine.GameObject[0];

		UnityEngine.Transform[] tra = new UnityEngine.Transform[0];

		int totalChildren = parent.transform.childCount;
		for(int i = 0; i < totalChildren; i++)
		{
			if(parent.transform.GetChild(i).gameObject.name.Contains(keyword))
			{
				if(returnTransform)
				{
					 tra = (UnityEngine.Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Transform), ((System.Array)(tra) ), ((System.Array)(new UnityEngine.Transform[]{parent.transform.GetChild(i)}) ));
				}
				else
				{
					 ga = (UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), ((System.Array)(ga) ), ((System.Array)(new UnityEngine.GameObject[]{parent.transform.GetChild(i).gameObject}) ));
				}
			}
		}
		object result;
		if(returnTransform)
		{
			result = tra;
		}
		else
		{
			result = ga;
		}
		return result;
	}
	
	/// <summary>
	/// Builds a mailto URL from the recipient and subject in the two locals and hands it to
	/// Application.OpenURL, which opens the platform's mail handler.
	/// </summary>
	public static void SendFeedback()
	{
		string email = "feedback@viewer.example" ;
		string subject = "3D viewer feedback";
		UnityEngine.Application.OpenURL("mailto:" +email+ "?subject=" + subject);
	}
	
	/// <summary>
	/// Passes the store listing link as share text, together with a fixed second argument, to
	/// NativeShareOnPlatforms.Share.
	/// </summary>
	public static void ShareApp()
	{
		string shareText = string.Empty;
		 shareText = "https://play.google.com/store/apps/details?id=YOUR_APP_ID" ;


		NativeShareOnPlatforms.Share(shareText, "valdatroShare");
	}

	/// <summary>
	/// Opens the same store listing that ShareApp shares.
	/// </summary>
	public static void RateUsPlatformDependent()
	{
		UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");

	}
	
	/// <summary>
	/// Returns true only on an exact, case-sensitive match with one of the listed tokens. Anything
	/// else, including null, an empty string or another casing such as "yEs", returns false.
	/// </summary>
	public static bool StringToBoolean(string _i)
	{
		bool tmpReturn = false;
		string[] TRUES = new string[0];
		TRUES = new string[]{"ACCEPTED", "Accepted", "y", "Y", "Yes", "YES", "yes", "true", "True", "TRUE", "ON_HOLD"} ;

		{
			int i = 0;
			string[] values = TRUES;
			for(int count = values.Length; i<count; i++)
			{
				if(values[i]==_i)
				{
					tmpReturn = true;
					break;
				}
				else
				{
					tmpReturn = false;
				}
			}
		}
		

		return tmpReturn;
	}
	
	/// <summary>
	/// Linear search with ==; an empty array returns false.
	/// </summary>
	public static bool ArrayContains(int[] array, int c)
	{
		bool r = false;
		for(int i = 0; i < array.Length; i++)
		{
			if(array[i] == c)
			{
				r = true;
				break;
			}
			else
			{
				r = false;
			}
		}
		return r;
	} 
	
	/// <summary>
	/// String == compares by value, not by reference, and a null c matches a null element.
	/// </summary>
	public static bool ArrayContains(string[] array, string c)
	{
		bool r = false;
		for(int i = 0; i < array.Length; i++)
		{
			if(array[i] == c)
			{
				r = true;
				break;
			}
			else
			{
				r = false;
			}
		}
		return r;
	} 
	
	/// <summary>
	/// Uses Unity's overloaded == for GameObject, under which a destroyed object compares equal to
	/// null.
	/// </summary>
	public static bool ArrayContains(UnityEngine.GameObject[] array, UnityEngine.GameObject c)
	{
		bool r = false;
		for(int i = 0; i < array.Length; i++)
		{
			if(array[i] == c)
			{
				r = true;
				break;
			}
			else
			{
				r = false;
			}
		}
		return r;
	}
	
	/// <summary>
	/// Returns the first element whose name equals name, or null if none does. Every element
	/// checked before the match must be non-null, because its name is read.
	/// </summary>
	public static UnityEngine.GameObject GetObjectFromArrayByName(UnityEngine.GameObject[] array, string name)
	{
		UnityEngine.GameObject r = null;


		{
			int i = 0;
			UnityEngine.GameObject[] items = array;
			for(int count = items.Length; i<count; i++)
			{
				
				if(items[i].name == name)
				{
					r = items[i];
					break;
				}
			}
		}

		return r;
	} 

	/// <summary>
	/// Shuffles the sibling order of the parent's direct children. With skipFirst, the first child
	/// is blanked and compacted away, and the others draw indices starting at 1, so the first child
	/// keeps index 0. Afterwards the method sets randomizeCallback on the scene's
	/// GalvoDexFreeViewManager, even when there are no children, so one must exist in the scene.
	/// </summary>
	public static void RandomizeChildIndex(UnityEngine.GameObject parent, bool skipFirst)
	{
		object tmp = GetChildGameObjects(parent, true);
		if(!(tmp is UnityEngine.Transform[])) tmp = Boo.Lang.Runtime.RuntimeServices.Coerce(tmp, typeof(UnityEngine.Transform[]));
		UnityEngine.Transform[] children = (UnityEngine.Transform[])tmp;

		if(children.Length > 0)
		{

			int _skipFirst = 0;
			if(skipFirst)
			{
				children[0] = null;
				children = OrderArray(children);
				_skipFirst = 1;
			}

			int[] indexReference = new int[0];
			for(int i = 0; i < children.Length; i++)
			{
				// Random.Range's upper bound is exclusive. With skipFirst and 3 remaining
				// children, draws come from 1, 2 and 3, and each draw repeats until it yields an
				// unused index, so every index is used exactly once.
				int index = RandomInt(_skipFirst, children.Length + _skipFirst);
				while(ArrayContains(indexReference, index))
				{
					index = RandomInt(_skipFirst, children.Length + _skipFirst);
				}
				 indexReference = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), ((System.Array)(indexReference) ), ((System.Array)(new int[]{index}) ));
			}

			if(indexReference.Length == children.Length)
			{
				for(int i = 0; i < children.Length; i++)
				{
					// Indices are applied one child at a time in array order; each SetSiblingIndex
					// call moves that child within the live hierarchy.
					children[i].SetSiblingIndex(indexReference[i]);

				}
			}
			else
			{
				UnityEngine.Debug.Log(indexReference.Length + "!=" + children.Length);
			}
		}

		GalvoDexFreeViewManager man = (GalvoDexFreeViewManager)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexFreeViewManager));
		man.randomizeCallback = true;
	}

	/// <summary>
	/// Returns a new array with the same elements in random positions; the input is left unchanged.
	/// Each element goes into a random slot, and a draw is repeated while that slot is taken; a
	/// null entry marks a free slot.
	/// </summary>
	public static UnityEngine.GameObject[] RandomizeGameObjectArrayIndex(UnityEngine.GameObject[] array)
	{
		UnityEngine.GameObject[] tmp = new UnityEngine.GameObject[array.Length];

		if(array.Length > 0)
		{

			for(int i = 0; i < array.Length; i++)
			{
				int index = RandomInt(0, array.Length);
				while(((tmp[index])!=(null)))
				{
					index = RandomInt(0, array.Length);
				}
				tmp[index] = array[i];
			}
		}
		return tmp;
	}

	/// <summary>
	/// Compacts in place: each null slot pulls forward the next non-null element while relative
	/// order is kept, then Array.Resize drops the trailing nulls. Example: [A, null, B, null]
	/// becomes [A, B]. The caller's array is rearranged in place. Unity's == also counts destroyed
	/// transforms as empty.
	/// </summary>
	public static UnityEngine.Transform[] OrderArray(UnityEngine.Transform[] trs)
	{
		UnityEngine.Transform[] fixedArray = trs;
		int emptyItemCount = 0;
		for(int i = 0; i < fixedArray.Length; i++)
		{
			if(fixedArray[i] == null)
			{
				for(int j = i+1; j < fixedArray.Length && fixedArray[i] == null; j++)
				{
					fixedArray[i] = fixedArray[j];
					fixedArray[j] = null;
				}
			}
		}
		
		for(int i = 0; i < fixedArray.Length; i++)
		{
			if(fixedArray[i] == null)
			{
				emptyItemCount++;
			}
		}
		System.Array.Resize(ref fixedArray, fixedArray.Length - emptyItemCount);
		return fixedArray;
	}
	
	/// <summary>
	/// Empty strings are pulled past like nulls, but only nulls are counted for the resize. A
	/// trailing empty string has nothing after it to move forward, so ["a", ""] comes back
	/// unchanged.
	/// </summary>
	public static string[] OrderArray(string[] str)
	{
		string[] fixedArray = str;
		int emptyItemCount = 0;

		for(int i = 0; i < fixedArray.Length; i++)
		{
			if( (fixedArray[i] == null) || (fixedArray[i] == string.Empty) || (fixedArray[i] == string.Empty) )
			{
				for(int j = i+1; j < fixedArray.Length && string.IsNullOrEmpty(fixedArray[i]); j++)
				{
					fixedArray[i] = fixedArray[j];
					fixedArray[j] = null;
				}
			}
		}
		
		for(int i = 0; i < fixedArray.Length; i++)
		{

			if(fixedArray[i] == null)
			{
				emptyItemCount++;
			}
		}
		System.Array.Resize(ref fixedArray, fixedArray.Length - emptyItemCount);
		return fixedArray;
	}
	
	/// <summary>
	/// Same null compaction as the Transform overload, applied to GalvoDex3DContainer arrays.
	/// </summary>
	public static GalvoDex3DContainer[] OrderArray(GalvoDex3DContainer[] stack)
	{
		GalvoDex3DContainer[] fixedArray = stack;
		int emptyItemCount = 0;
		for(int i = 0; i < fixedArray.Length; i++)
		{
			if((fixedArray[i])==null)
			{
				for(int j = i+1; j < fixedArray.Length && fixedArray[i] == null; j++)
				{
					fixedArray[i] = fixedArray[j];
					fixedArray[j] = null;
				}
			}
		}
		
		for(int i = 0; i < fixedArray.Length; i++)
		{
			if((fixedArray[i])==null)
			{
				emptyItemCount++;
			}
		}
		System.Array.Resize(ref fixedArray, fixedArray.Length - emptyItemCount);
		return fixedArray;
	}
	
	/// <summary>
	/// b is inclusive and t exclusive; when b equals t, Random.Range returns b.
	/// </summary>
	public static int RandomInt(int b, int t)
	{
		int result = UnityEngine.Random.Range(b, t);
		return result;
	}
	
	/// <summary>
	/// Accepts any id, null included.
	/// </summary>
	public static bool ValidateLexikonId (string sceneId)
	{
		return true;
	}
	
	/// <summary>
	/// Accepts any id, null included.
	/// </summary>
	public static bool ValidateSceneId (string sceneId)
	{
		return true;
	}
	
	/// <summary>
	/// The pattern is not anchored, so any string containing letters, then '#', then digits
	/// matches; "x abc#12 y" passes. A null id makes Regex.IsMatch throw.
	/// </summary>
	public static bool ValidateFullId (string sceneId)
	{
		const string MatchEmailPattern = @"[a-zA-Z]+#[0-9]+";

		return System.Text.RegularExpressions.Regex.IsMatch(sceneId, MatchEmailPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
	}
	
	/// <summary>
	/// Changes only left and right anchors to suit the current language direction: a left anchor
	/// becomes right under RTL, and a right anchor becomes left otherwise. Centered anchors are
	/// untouched. A GalvoDexAppLang must be in the scene.
	/// </summary>
	public static void RevereseTextAlignment(UnityEngine.UI.Text _textField)
	{
		GalvoDexAppLang lang = (GalvoDexAppLang)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppLang));
		UnityEngine.TextAnchor anchor = _textField.alignment;
		switch(anchor)
		{
			case UnityEngine.TextAnchor.UpperLeft:
			{
				if(lang.isRTL)
				{
					_textField.alignment = UnityEngine.TextAnchor.UpperRight;
				}
				break;
			}
			case UnityEngine.TextAnchor.UpperRight:
			{
				if(!(lang.isRTL))
				{
					_textField.alignment = UnityEngine.TextAnchor.UpperLeft;
				}
				break;
			}
			case UnityEngine.TextAnchor.MiddleLeft:
			{
				if(lang.isRTL)
				{
					_textField.alignment = UnityEngine.TextAnchor.MiddleRight;
				}
				break;
			}
			case UnityEngine.TextAnchor.MiddleRight:
			{
				if(!(lang.isRTL))
				{
					_textField.alignment = UnityEngine.TextAnchor.MiddleLeft;
				}
				break;
			}
			case UnityEngine.TextAnchor.LowerLeft:
			{
				if(lang.isRTL)
				{
					_textField.alignment = UnityEngine.TextAnchor.LowerRight;
				}
				break;
			}
			case UnityEngine.TextAnchor.LowerRight:
			{
				if(!(lang.isRTL))
				{
					_textField.alignment = UnityEngine.TextAnchor.LowerLeft;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Splits on spaces and copies every token up to and including the first one containing ':'.
	/// After that, only tokens with ':' are kept. Finally the second token containing '/' is
	/// appended. Example: "Mon 1/2 09:15 x 3/4" gives " Mon 1/2 09:15 3/4", with a leading space.
	/// The input may hold at most three tokens with '/'.
	/// </summary>
	public static string FormatDate(string date, bool b)
	{
		string tmp = string.Empty;
		string[] splitted = date.Split(new char[]{ ' ' }) ;
		string[] prom = new string[3];
		int l = 0;
		for(int i = 0; i < splitted.Length ; i++)
		{
			if(splitted[i].Contains("/"))
			{
				prom[l] = splitted[i];
				l+= 1;
			}
		}
		bool find = false;
		for(int i = 0; i < splitted.Length ; i++)
		{
			
			if(splitted[i].Contains(":"))
			{
				find = true;
				tmp = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(tmp, " "), splitted[i]);
			}

			if(!(find))
			{
				tmp = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(tmp, " "), splitted[i]);
			}
		}

		tmp = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(tmp, " "), prom[1]);

		return tmp;
	}

	/// <summary>
	/// Returns a new array in reverse order and leaves the input unchanged; an empty input gives an
	/// empty result.
	/// </summary>
	public static string[] ReverseArray(string[] _array)
	{
		string[] tmp = new string[0];

		for(int i = _array.Length - 1; i >= 0; i--)
		{
			tmp = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), ((System.Array)(tmp) ), ((System.Array)(new string[]{_array[i]}) )) ;
		}
		return tmp;
	}
	
	/// <summary>
	/// Builds a fresh IMGUI GUIStyle that copies only the font, size and style of the uGUI Text; no
	/// other settings carry over.
	/// </summary>
	public static UnityEngine.GUIStyle GetDefaultStyle(UnityEngine.UI.Text _textField)
	{
		UnityEngine.GUIStyle e = new UnityEngine.GUIStyle();
		e.font = _textField.font ;
		e.fontSize = _textField.fontSize ;
		e.fontStyle = _textField.fontStyle ;
		return e;
	}

	/// <summary>
	/// Shrinks the Text's font one point at a time, re-wrapping words at each size, until the text
	/// fits both the rect's width and height or the size reaches 1. The fontSize and text it
	/// settles on stay on the field, and the final text is returned. A single word is never broken;
	/// only the font shrinks.
	/// </summary>
	public static string FitTextToRectWithSize(string _s, UnityEngine.UI.Text _textField)
	{
		string r = string.Empty;

		string[] words = _s.Split(new char[]{ ' ' }) ;
		bool hasDone = false;
		string tmpText = string.Empty;
		UnityEngine.RectTransform rect = _textField.GetComponent<UnityEngine.RectTransform>();
		while(!(hasDone))
		{
			if(words.Length > 1)
			{
				for(int i = 0; i < words.Length; i++)
				{
					tmpText = Boo.Lang.Runtime.RuntimeServices.op_Addition(tmpText, Boo.Lang.Runtime.RuntimeServices.op_Addition(words[i], " "));
					_textField.text = tmpText ;
					// When the latest word pushes preferredWidth past the rect width, the last
					// word moves after a line break. Example: "one two three " becomes "one two
					// \nthree ".
					if(rect.rect.width < _textField.preferredWidth)
					{
						tmpText = tmpText.Trim();
						string[] prom = tmpText.Split(new char[]{ ' ' }) ;
						tmpText = string.Empty;
						for(int pi = 0; pi < prom.Length - 1; pi++)
						{
							tmpText = Boo.Lang.Runtime.RuntimeServices.op_Addition(tmpText, Boo.Lang.Runtime.RuntimeServices.op_Addition(prom[pi], " "));
						}
						tmpText = Boo.Lang.Runtime.RuntimeServices.op_Addition(tmpText, "\n");
						tmpText = Boo.Lang.Runtime.RuntimeServices.op_Addition(tmpText, Boo.Lang.Runtime.RuntimeServices.op_Addition(prom[prom.Length - 1], " "));
					}
					_textField.text = tmpText ;
				}
			}
			if(_textField.text == string.Empty)
			{
				_textField.text = _s ;
			}
			// Width and height must both fit at the current size before the loop ends.
			if(rect.rect.width >= _textField.preferredWidth)
			{
				if(rect.rect.height >= _textField.preferredHeight)
				{
					hasDone = true;
					r = _textField.text;
					continue;
				}
			}
			// Size 1 is the floor: the loop stops there and returns the text whether it fits or
			// not.
			if(_textField.fontSize <= 1)
			{
				hasDone = true;
				r = _textField.text;
				continue;
			}
			// Line breaks depend on the font size, so the wrapping is rebuilt from an empty text
			// after each shrink.
			_textField.fontSize = _textField.fontSize - 1 ;
			tmpText = string.Empty;
			_textField.text = string.Empty;
		}
		// If the result is empty, the method logs it in red and shows the raw input instead.
		if(string.IsNullOrEmpty(_textField.text))
		{
			UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("<color=#FF0000>", _textField.text), "</color>"));
			_textField.text = _s ;
		}
		return _textField.text;
	}
} //class
