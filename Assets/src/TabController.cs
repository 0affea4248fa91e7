using UnityEngine;

/// <summary>
/// Board tabs: only the selected page is shown. The tab buttons call ButtonMouseClick with their
/// index.
/// </summary>
public class TabController : MonoBehaviour
{
    [SerializeField] public GameObject[] TabPages;
    public int selectedIndex;

    void Start()
    {
        ButtonMouseClick(selectedIndex);
    }

    public void ButtonMouseClick(int index)
    {
        selectedIndex = index;
        for (int i = 0; i < TabPages.Length; i++)
            TabPages[i].SetActive(i == index);
    }
}
