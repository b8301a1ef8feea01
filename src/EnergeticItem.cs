/*
 * Fills one shop row for an energy item from the given sprite, name, value and price. A locked
 * item that VuforiaPPref has not unlocked is greyed out with a lock icon, and its button loads the
 * "ScanUnlock" scene; any other item's button buys it. CheckCurrency keeps the buy button enabled
 * only while User.Currency covers the price, and it is re-run on the CheckCurrency event. A
 * purchase spends the price and adds one item, keyed by the lower-cased display name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/*
 * Config class for the buttons for the energy items and unlock the mesh for consumible items.
 */
public class EnergeticItem : MonoBehaviour
{
    public Image ItemImage;
    public Image LockImage;
    public TextMeshProUGUI ItemName;
    public TextMeshProUGUI ItemValue;
    public TextMeshProUGUI ItemPrice;
    public Button BuyButton;
    public TextMeshProUGUI BuyText;

    private int _price;
    private bool _lock;
    private string _name;

    // Setup item configuration with paramethers
    public void SetupItem(Sprite img, string thisName, int value, int price, bool locked)
    {
        // Builds a new sprite from the same texture region, with its pivot at the bottom-left
        // corner.
        ItemImage.sprite = Sprite.Create(img.texture, new Rect(img.rect), Vector2.zero);
        // For example, a value of 20 is shown as "+20%".
        ItemValue.text = "+" + value + "%";
        ItemPrice.text = price.ToString();
        _name = thisName;
        if (locked)
        {
            if(!VuforiaPPref.UnlockAll && !VuforiaPPref.IsUnlocked(_name)){
                _lock = true;
                BuyText.text = "UNLOCK";
                ItemImage.color = new Color(.5f, .5f, .5f, 1f);
                LockImage.enabled = true;
                // AddListener adds to the button's existing listeners rather than replacing them.
                BuyButton.onClick.AddListener(UnlockScene);
            } else {
                BuyButton.onClick.AddListener(BuyItem);
            }
        }
        else
        {
            BuyButton.onClick.AddListener(BuyItem);
        }
        ItemName.text = FirstCharToUpper(_name);
        _price = price;
        CheckCurrency();
    }

    void CheckStatus() {
        if(_lock && !VuforiaPPref.UnlockAll && !VuforiaPPref.IsUnlocked(_name)){
            BuyText.text = "UNLOCK";
            ItemImage.color = new Color(.5f, .5f, .5f, 1f);
            LockImage.enabled = true;
            BuyButton.onClick.AddListener(UnlockScene);
        } else {
            BuyText.text = "BUY";
            ItemImage.color = Color.white;
            LockImage.enabled = false;
            BuyButton.onClick.AddListener(BuyItem);
        }
    }

    public void UnlockScene() {
        EventManager.LoadLevel("ScanUnlock");
    }

    private void CheckCurrency()
    {
        // For a locked item, interactable is left as it is, so the unlock click is not tied to
        // currency.
        if (_lock)
            return;
        // For example, a price of 100 with currency 99 disables the button.
        BuyButton.interactable = _price <= User.Currency;
    }

    private void BuyItem()
    {
        EventManager.OnCurrency(-_price);
        CheckCurrency();
        // The display name is _name with its first letter upper-cased, so lower-casing it gives
        // back the key, e.g. "apple" becomes "Apple" and then "apple".
        User.Item.SetItem(ItemName.text.ToLower(), 1);
        Debug.Log("Item <color=white>" + ItemName.text + "</color> Get!, number of them: <color=white>" + User.Item.GetItem(ItemName.text.ToLower()) + "</color>");
    }

    private void OnEnable()
    {
        EventManager.CheckCurrency += CheckCurrency;
    }

    private void OnDisable()
    {
        EventManager.CheckCurrency -= CheckCurrency;
    }
    public string FirstCharToUpper(string input)
    {
        // First() throws on an empty string, so a name must have at least one character.
        char firstChar = input.First();
        return firstChar.ToString().ToUpper() + input.Substring(1);
    }
}
