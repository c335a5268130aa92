using UnityEngine;




/// <summary>
/// A Unity component with no members or behaviour.
/// </summary>
public class QualityInfoFromXml : MonoBehaviour
{
}
