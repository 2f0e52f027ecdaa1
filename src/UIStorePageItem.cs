using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// One product row of the store page: the chip count shown, the store's price, the chip picture
/// and the buy button, which hands the product id to the page. The row is named after the id.
/// </summary>
public class UIStorePageItem : MonoBehaviour
{
    [SerializeField]
    private Text m_ChipsText;
    [SerializeField]
    private Text m_PriceText;
    [SerializeField]
    private Image m_ChipsImage;
    [SerializeField]
    private Button m_BuyButton;

    private string m_ProductId;
    private Action<string> m_BuyCallback;

    void Awake()
    {
        m_BuyButton.onClick.AddListener(OnBuyButtonClick);
    }

    public void Parse(string showName, Product product, Action<string> buyCallback, Sprite chipsSprite)
    {
        m_ProductId = product.definition.id;
        m_BuyCallback = buyCallback;
        gameObject.name = m_ProductId;
        m_ChipsText.text = showName;
        m_PriceText.text = product.metadata.localizedPriceString;
        m_ChipsImage.sprite = chipsSprite;
    }

    private void OnBuyButtonClick()
    {
        if (m_BuyCallback != null)
        {
            m_BuyCallback(m_ProductId);
        }
    }
}
