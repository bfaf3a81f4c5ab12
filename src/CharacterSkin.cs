using UnityEngine;

/// <summary>
/// No behaviour; it exists so skin prefabs carry this type.
/// </summary>
public class CharacterSkin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
