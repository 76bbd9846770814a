/**
* An InternalData pack and whether kDataSource has merged it yet.
*/
[System.Serializable]
public class InternalDataHolderStruct
{
	public InternalData internalData;
	public bool isLoaded = false;


	// Constructor
	public InternalDataHolderStruct(InternalData _internalData)
	{
		internalData = _internalData;
	}
}
