using UnityEngine;
using UnityEngine.UI;
using TMPro;

///<Summary>
///This is an example script that prints values from Dropdowns
///</Summary>
public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;
    //Here is a really small example for showing the selected values, 
    //in a larger project you will probably have a function that handles this
    public void OnButtonClick()
    {
        // A TMP dropdown with a placeholder reports -1 until something is picked. Only that
        // dropdown is checked.
        text.text = dropdownWithPlaceholder.value > -1 ? ("Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString()) : "Error: Please make a selection";
    }
}
