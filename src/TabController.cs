using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tabs of a board: the selected tab's panel is shown, the others hidden, and the selected tab
/// button is coloured.
/// </summary>
public class TabController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] TabPanels;

    [SerializeField]
    private Image[] TabButtons;

    [SerializeField]
    private Color SelectedColor = Color.white;

    [SerializeField]
    private Color NormalColor = new Color(0.5f, 0.5f, 0.5f);

    [HideInInspector]
    public int selectedIndex;

    private void Start()
    {
        ButtonMouseClick(selectedIndex);
    }

    public void ButtonMouseClick(int index)
    {
        selectedIndex = index;

        for (int i = 0; i < TabPanels.Length; i++)
        {
            TabPanels[i].SetActive(i == index);
        }

        if (TabButtons != null)
        {
            for (int i = 0; i < TabButtons.Length; i++)
            {
                TabButtons[i].color = i == index ? SelectedColor : NormalColor;
            }
        }
    }
}
