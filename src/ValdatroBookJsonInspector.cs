using System;
using LitJson;
using UnityEngine;

/**
* ValdatroBookJsonInspector: the functions of the next JSON message to ValdatroBook (k.valdatroBookJsonInspector).
* A message names each function with its parameters ({"ImageDrop": {"image": ..., "label": ...}}); k.service.SendMsgToValdatroBook sends it.
* A request of ValdatroBook has the same form; its functions are executed as events of the scene.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/ValdatroBookJsonInspector")]
public class ValdatroBookJsonInspector : kAsset
{
	protected JsonData message = new JsonData();


	// AddImageDropFunction: ValdatroBook drops the image (PNG, base64) with its label
	public virtual void AddImageDropFunction(string _image, string _label)
	{
		JsonData imageDrop = new JsonData();
		imageDrop["image"] = _image;
		imageDrop["label"] = _label;
		message["ImageDrop"] = imageDrop;
	}


	// ExecuteRequestFunction: each function of a request of ValdatroBook ({"Function": {parameters}}) goes to the scene
	// as the event of that name, with its parameters as JSON
	public virtual void ExecuteRequestFunction(string _json)
	{
		JsonData request = JsonMapper.ToObject(kJson.CleanJsonDataString(_json));

		foreach (System.Collections.Generic.KeyValuePair<string, JsonData> function in request)
			k.events.Send(function.Key, JsonMapper.ToJson(function.Value));
	}


	// TakeMessage: the message with the functions added since the last one
	public virtual string TakeMessage()
	{
		string json = JsonMapper.ToJson(message);
		message = new JsonData();
		return json;
	}
}
