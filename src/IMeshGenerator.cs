/// <summary>
/// Reports whether one mesh layer, or a range of layers from start to end index, is empty.
/// </summary>
public interface IMeshGenerator
{
	bool IsLayerEmpty(int _layerIdx);

	bool IsLayerEmpty(int _startLayerIdx, int _endLayerIdx);
}
