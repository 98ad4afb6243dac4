/*
 * One option in a toggle group. Selected, it shows the check image and makes the image and
 * optional text fully opaque; deselected, it hides the check and fades both to 30% alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleScript : MonoBehaviour
{
    public GameObject checkImage;
    public int toggleId;

    public GameObject extraText;
    private Image image;
    private Text _extraText;

        // Use this for initialization
    void Awake()
    {
        image = gameObject.GetComponent<Image>();
        // extraText is optional; without it, Select and Deselect change only the image.
        if (extraText != null)
        {
            _extraText = extraText.GetComponent<Text>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Select()
    {
        checkImage.SetActive(true);
        Color _color = image.color;
        _color.a = 1f;
        image.color = _color;

        if (_extraText != null)
        {
            _color = _extraText.color;
            _color.a = 1f;
            _extraText.color = _color;
        }
    }

    public void Deselect()
    {
        checkImage.SetActive(false);
        Color _color = image.color;
        _color.a = 0.3f;
        image.color = _color;

        if (_extraText != null)
        {
            _color = _extraText.color;
            _color.a = 0.3f;
            _extraText.color = _color;
        }
    }
}
