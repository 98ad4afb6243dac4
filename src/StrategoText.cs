using UnityEngine.UI;

/// <summary>
/// Text subclass with no added behaviour.
/// </summary>
public class StrategoText : Text
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
