/*
 * Builds and drives the item construction menu. Start fills a grid with one Remove button plus one
 * button per ItemController item, and each item button shows its price and a scaled, tilted 3D
 * preview. The static s_instance, set while the menu is enabled, lets other code do several
 * things. It can show or hide the menu through UILotMenu, point it at a lot with SetTarget, and
 * grey out or enable buttons with the SetSolo, SetEnable and SetDisabled methods. SetTarget keeps
 * only items that fit the lot and checks the button matching the lot's current item.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemMenu : UILotMenu {

    public GameObject itemIcon;

    /// <summary>
    /// Holds only the most recently enabled menu, and OnDisable clears it. The static methods that
    /// check it do nothing while no menu is enabled.
    /// </summary>
    private static UIItemMenu s_instance = null;

    private UIGrid m_grid;
    private UIGridShift m_gridShift;

    /// <summary>
    /// Maps each item name to its button. The Remove button is not stored here, so FilterIcons
    /// never hides it.
    /// </summary>
    private Dictionary<string, GameObject> m_icons = new Dictionary<string, GameObject>();

	protected override void Awake () {
        base.Awake();

        m_grid = GetComponentInChildren<UIGrid>();
        m_gridShift = GetComponentInChildren<UIGridShift>();
	}

    protected override void Start()
    {
        base.Start();

        CreateIcons();
    }

    void OnEnable() {
        s_instance = this;
        RegisterMenu(this);
    }

    void OnDisable() {
        UnregisterMenu(this);
        s_instance = null;
    }

    public void CreateIcons() {
        m_icons = new Dictionary<string, GameObject>();

        List<string> itemNames = SingletonBehaviour<ItemController>.instance.GetItemList();

        // The first button has an empty item name and a reset icon. SetTarget checks it when the
        // lot holds no item, and the colour methods skip it because of its empty name.
        GameObject iconObject = Instantiate(itemIcon) as GameObject;

        iconObject.GetComponent<UICheckbox>().radioButtonRoot = m_grid.transform;

        //아이콘 스크립트에 아이템명 넣어줌
        iconObject.GetComponent<UIItemConstructButton>().itemName = string.Empty;
        iconObject.GetComponent<UIItemConstructButton>().iconSprite.spriteName = "largeResetIcon";
        iconObject.GetComponent<UIItemConstructButton>().iconSprite.MakePixelPerfect();
        iconObject.GetComponentInChildren<UILabel>().enabled = false;
        iconObject.name = "000) Remove";

        //그리드에 추가
        iconObject.transform.parent = m_grid.transform;
        iconObject.transform.localPosition = Vector3.forward * -1.0f;
        iconObject.transform.localScale = Vector3.one;

        for (int i = 0;i < itemNames.Count;++i) {
            iconObject = Instantiate(itemIcon) as GameObject;

            iconObject.GetComponent<UICheckbox>().radioButtonRoot = m_grid.transform;

            //아이콘 스크립트에 아이템명 넣어줌
            iconObject.GetComponent<UIItemConstructButton>().itemName = itemNames[i];
            // Item buttons hide their sprite icon, and the 3D model attached below serves as their
            // picture.
            iconObject.GetComponent<UIItemConstructButton>().iconSprite.enabled = false;
            iconObject.GetComponentInChildren<UILabel>().text = SingletonBehaviour<ItemController>.instance.GetItemPrice(itemNames[i]).ToString();
            // Zero-padded prefixes make name order match creation order, with Remove at "000"
            // first. The item at index 0 is named "001) " followed by its item name.
            iconObject.name = (i+1).ToString("000") + ") " + itemNames[i];

            //그리드에 추가
            iconObject.transform.parent = m_grid.transform;
            iconObject.transform.localPosition = Vector3.forward * -1.0f;
            iconObject.transform.localScale = Vector3.one;

            GameObject tempIcon = SingletonBehaviour<ItemController>.instance.CreateItem(itemNames[i]);

            MeshRenderer[] renderers = tempIcon.GetComponentsInChildren<MeshRenderer>();
            // The bounds start at the origin with zero size, so the union always includes the
            // origin as well as the renderers.
            Bounds totalBounds = new Bounds(Vector3.zero, Vector3.zero);
            for(int x = 0;x < renderers.Length; ++x) {
                totalBounds.Encapsulate(renderers[x].bounds);
            }
            // Fits the preview within 115 units across its larger horizontal side and 50 units in
            // height, taking whichever limit is tighter. For example, a model 2 wide, 1 deep and 1
            // tall gives min(57.5, 50) = 50.
            float scaleFactor = Mathf.Min(115f / Mathf.Max(totalBounds.size.x, totalBounds.size.z), 50f / totalBounds.size.y);

            tempIcon.transform.parent = iconObject.transform;
            tempIcon.transform.forward *= -1.0f;
            tempIcon.transform.localPosition = Vector3.up * -10.0f;
            tempIcon.transform.localRotation = Quaternion.identity;
            // After the local rotation is reset, the model turns 225 degrees about world Y and
            // tilts -30 degrees about world X for an angled view. It then moves, with all its
            // children, to the "3D GUI Object" layer.
            tempIcon.transform.Rotate(new Vector3(0.0f, 225.0f, 0.0f), Space.World);
            tempIcon.transform.Rotate(new Vector3(-30.0f, 0.0f, 0.0f), Space.World);
            GameObjectExtensions.SetLayerRecursively(tempIcon, LayerMask.NameToLayer("3D GUI Object"));
            // Scale is set last, after parenting, so that it is relative to the button.
            tempIcon.transform.localScale = Vector3.one * scaleFactor;

            // Item names must be unique, because Dictionary.Add throws on a repeated key.
            m_icons.Add(itemNames[i], iconObject);
        }
        m_grid.Reposition();
        // 이동 화살표 비활성화
        m_gridShift.InitializeArrows();
    }

    private void FilterIcons(ItemCategory flags, int width, int depth) {
        // Every item button is hidden first, and then only the names from GetAvailableItemList are
        // shown again. A returned name that has no button makes the indexer throw
        // KeyNotFoundException.
        foreach(var k in m_icons) {
            k.Value.SetActive(false);
        }

        List<string> itemNames = SingletonBehaviour<ItemController>.instance.GetAvailableItemList(flags, width, depth);

        for (int i = 0; i < itemNames.Count; ++i) {
            m_icons[itemNames[i]].SetActive(true);
        }

        m_grid.Reposition();
    }

    public static void Show() {
        if (s_instance) {
            ShowMenu(s_instance);
        }
    }

    public static void Hide() {
        if (s_instance) {
            HideMenu(s_instance);
        }
    }

    public static void SetCloseButtonEnabled(bool b) {
        // Unlike Show and Hide, these four accessors do not check s_instance, so they need the
        // menu to be enabled.
        s_instance.unselect.SetInputEnabled(b);
    }

    public static void SetConfirmButtonEnabled(bool b) {
        s_instance.confirm.SetInputEnabled(b);
    }

    public static UILotInputUnselect GetCloseButton() {
        return s_instance.unselect;
    }

    public static UIConfirmConstruction GetConfirmButton() {
        return s_instance.confirm;
    }

    public static void SetTarget(GameObject target) {
        if (s_instance) {
            // The target needs an ItemLot in its children, because its mask, width and depth
            // decide which icons stay visible.
            ItemLot lotTarget = target.GetComponentInChildren<ItemLot>();
            s_instance.FilterIcons(lotTarget.mask, lotTarget.width, lotTarget.depth);
            UIConfirmConstruction confirmConstruction = s_instance.GetComponentInChildren<UIConfirmConstruction>();
            confirmConstruction.target = target;

            int studs = SingletonBehaviour<User>.instance.GetStuds();

            //export 중인 아이템 전에 선택되도록
            ItemProp selectedItem = target.GetComponentInChildren<ItemProp>();

            s_instance.GetComponentInChildren<UIGridShift>().Reset();

            // GetComponentsInChildren skips inactive objects, so only the buttons left active by
            // FilterIcons are visited here.
            UIItemConstructButton[] buttons = s_instance.gameObject.GetComponentsInChildren<UIItemConstructButton>();

            // The name of the lot's ItemProp picks the button to check. When the lot has no
            // ItemProp, the empty-named Remove button is checked instead.
            foreach(UIItemConstructButton btn in buttons) {
                if (!selectedItem) {
                    if (string.IsNullOrEmpty(btn.itemName)) {
                        btn.GetComponent<UICheckbox>().isChecked = true;
                    }
                }
                else if (selectedItem.name == btn.itemName) {
                    btn.GetComponent<UICheckbox>().isChecked = true;
                }
                btn.target = target;
                btn.UpdateVisuals(0);
            }
        }
    }

    /// <summary>
    /// Leaves only the named button clickable and white, and greys out all other buttons and turns
    /// off their colliders. This includes Remove unless an empty name is passed.
    /// </summary>
    public static void SetSolo(string itemName) {
        if (s_instance) {
            UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();

            foreach (UIItemConstructButton btn in buttons) {
                if (btn.itemName != itemName) {
                    btn.GetComponent<BoxCollider>().enabled = false;
                    btn.BroadcastMessage("SetColor", Color.gray);
                }
                else {
                    btn.GetComponent<BoxCollider>().enabled = true;
                    btn.BroadcastMessage("SetColor", Color.white);
                }
            }
        }
    }

    /// <summary>
    /// Turns on the collider of every active button, but resets colour only on item buttons and
    /// leaves any "Selected" sprite untouched.
    /// </summary>
    public static void SetEnable() {
        if (s_instance) {
            UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();

            foreach (UIItemConstructButton btn in buttons) {
                btn.GetComponent<BoxCollider>().enabled = true;
                if (!string.IsNullOrEmpty(btn.itemName)) {
                    UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();
                    foreach (UISprite spt in sprites) {
                        if (spt.name != "Selected") {
                            spt.color = Color.white;
                        }
                    }
                }
            }
        }
    }

    public static void SetDisabled() {

        if (s_instance) {
            UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();

            foreach (UIItemConstructButton btn in buttons) {
                btn.GetComponent<BoxCollider>().enabled = false;
                btn.BroadcastMessage("SetColor", Color.gray);
            }
        }
    }

    /// <summary>
    /// Works in two passes. First every item button is disabled and greyed, and in the lite build
    /// its LiteVersion sprite is shown white. Then the buttons whose names are listed are enabled
    /// again, turned white and have the lite sprite hidden. The Remove button is never changed.
    /// </summary>
    public static void SetSolo(string[] itemNames) {
        if (s_instance) {
            UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();

            foreach (UIItemConstructButton btn in buttons) {
                if (!string.IsNullOrEmpty(btn.itemName)) {
                    btn.GetComponent<BoxCollider>().enabled = false;

                    UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();

                    foreach(UISprite spt in sprites) {
                        if (spt.name != "Selected") {
                            spt.color = Color.gray;
                        }
                    }
                    if (GameController.isLite()) {
						Transform tr = btn.transform.FindChild ("LiteVersion/LiteVersion");
						tr.GetComponentInChildren<UISprite>().enabled = true;
						tr.GetComponentInChildren<UISprite>().color = Color.white;
                    }
                }
            }

            foreach (string name in itemNames) {
                foreach (UIItemConstructButton btn in buttons) {
                    if (btn.itemName == name && !string.IsNullOrEmpty(btn.itemName)) {
                        btn.GetComponent<BoxCollider>().enabled = true;

                        UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();

                        foreach (UISprite spt in sprites) {
                            if (spt.name != "Selected") {
                                spt.color = Color.white;
                            }
                        }
                        if (GameController.isLite()) {
							Transform tr = btn.transform.FindChild ("LiteVersion/LiteVersion");
							tr.GetComponentInChildren<UISprite>().enabled = false;
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first active button with this name, or null if there is none. An empty string
    /// finds the Remove button.
    /// </summary>
    public static UIItemConstructButton GetButton(string itemName) {
        if (s_instance) {
            UIItemConstructButton[] buttons = s_instance.GetComponentsInChildren<UIItemConstructButton>();
            foreach(UIItemConstructButton btn in buttons) {
                if (btn.itemName == itemName) {
                    return btn;
                }
            }
        }
        return null;
    }
}
