/*
 * Shows six weapon stats on sliders with value labels, and previews an upgrade on top of them.
 * Start gets WeaponsManager from the object tagged MainScripts, caches each slider's overlay and
 * labels by child name, and shows the selected weapon. UpdateWeaponData sets ShownWeapon.
 * ResetWeaponData draws its base stats. ShowUpgradeInfo resets first and then widens the overlays
 * and fills the delta labels. Both of these need ShownWeapon to be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponStatHudController : MonoBehaviour {

    public Slider DamageSlider;
    public Slider RangeSlider;
    public Slider StabilitySlider;
    public Slider MaxZoomSlider;
    public Slider ClipSizeSlider;
    public Slider ReloadSlider;

    public Text Name;

    /// <summary>
    /// These are the overlay bars under each slider's "Fill Area/Upgrade". Their width marks the
    /// stat value after an upgrade.
    /// </summary>
    RectTransform DamageUpgrade;
    RectTransform RangeUpgrade;
    RectTransform StabilityUpgrade;
    RectTransform MaxZoomUpgrade;
    RectTransform ClipSizeUpgrade;
    RectTransform ReloadUpgrade;
    Text DamageText;
    Text RangeText;
    Text StabilityText;
    Text MaxZoomText;
    Text ClipSizeText;
    Text ReloadText;

    /// <summary>
    /// These delta labels are named "UpgradeValue" and sit next to each slider. They stay empty
    /// while no upgrade is previewed.
    /// </summary>
    Text DamageUpgradeText;
    Text RangeUpgradeText;
    Text StabilityUpgradeText;
    Text MaxZoomUpgradeText;
    Text ClipSizeUpgradeText;
    Text ReloadUpgradeText;

    private WeaponsManager WeaponMngr;
    private Weapon ShownWeapon;

	// Use this for initialization
	void Start () {

        WeaponMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();

        // Transform.Find returns null for a missing child, and the chained call then throws. Each
        // slider therefore needs this exact hierarchy.
        DamageUpgrade = DamageSlider.transform.Find("Fill Area").Find("Upgrade").GetComponent<RectTransform>();
        RangeUpgrade = RangeSlider.transform.Find("Fill Area").Find("Upgrade").GetComponent<RectTransform>();
        StabilityUpgrade = StabilitySlider.transform.Find("Fill Area").Find("Upgrade").GetComponent<RectTransform>();
        MaxZoomUpgrade = MaxZoomSlider.transform.Find("Fill Area").Find("Upgrade").GetComponent<RectTransform>();
        ClipSizeUpgrade = ClipSizeSlider.transform.Find("Fill Area").Find("Upgrade").GetComponent<RectTransform>();
        ReloadUpgrade = ReloadSlider.transform.Find("Fill Area").Find("Upgrade").GetComponent<RectTransform>();

        DamageText = DamageSlider.transform.parent.Find("Value").GetComponent<Text>();
        RangeText = RangeSlider.transform.parent.Find("Value").GetComponent<Text>();
        StabilityText = StabilitySlider.transform.parent.Find("Value").GetComponent<Text>();
        MaxZoomText = MaxZoomSlider.transform.parent.Find("Value").GetComponent<Text>();
        ClipSizeText = ClipSizeSlider.transform.parent.Find("Value").GetComponent<Text>();
        ReloadText = ReloadSlider.transform.parent.Find("Value").GetComponent<Text>();

        DamageUpgradeText = DamageSlider.transform.parent.Find("UpgradeValue").GetComponent<Text>();
        RangeUpgradeText = RangeSlider.transform.parent.Find("UpgradeValue").GetComponent<Text>();
        StabilityUpgradeText = StabilitySlider.transform.parent.Find("UpgradeValue").GetComponent<Text>();
        MaxZoomUpgradeText = MaxZoomSlider.transform.parent.Find("UpgradeValue").GetComponent<Text>();
        ClipSizeUpgradeText = ClipSizeSlider.transform.parent.Find("UpgradeValue").GetComponent<Text>();
        ReloadUpgradeText = ReloadSlider.transform.parent.Find("UpgradeValue").GetComponent<Text>();

        UpdateWeaponData(WeaponMngr.SelectedWeapon.Name);
    }

    public void UpdateWeaponData(string name)
    {
        ShownWeapon = WeaponMngr.GetWeaponWithName(name);

        Name.text = ShownWeapon.Name;

        // This one weapon name is replaced by a fixed string in the label. Its stats still come
        // from ShownWeapon.
        if (ShownWeapon.Name == "Dragunov SVD")
        {
            Name.text = "德拉古诺夫 SVD";
        }

        ResetWeaponData();
    }

    public void ShowUpgradeInfo(WeaponUpgrade upgrade)
    {
        // Resetting first restores every slider, including the reload slider that the previous
        // preview moved, so previews never stack.
        ResetWeaponData();

        // Each overlay's width is the upgraded stat as a share of the slider's maxValue. For
        // example, damage 40 plus 10 on a slider with max 100 gives 0.5 × 190 = 95. The height
        // stays 6.
        DamageUpgrade.sizeDelta = new Vector2(CalculateUpgradeSize(DamageSlider, ShownWeapon.Damage + upgrade.Damage), 6);
        RangeUpgrade.sizeDelta = new Vector2(CalculateUpgradeSize(RangeSlider, ShownWeapon.Range + upgrade.Range), 6);
        StabilityUpgrade.sizeDelta = new Vector2(CalculateUpgradeSize(StabilitySlider, ShownWeapon.Stability + upgrade.Stability), 6);
        MaxZoomUpgrade.sizeDelta = new Vector2(CalculateUpgradeSize(MaxZoomSlider, ShownWeapon.MaxZoom + upgrade.MaxZoom), 6);
        ClipSizeUpgrade.sizeDelta = new Vector2(CalculateUpgradeSize(ClipSizeSlider, ShownWeapon.ClipSize + upgrade.ClipSize), 6);
        ReloadUpgrade.sizeDelta = new Vector2(CalculateUpgradeSize(ReloadSlider, ShownWeapon.ReloadTime + upgrade.ReloadTime, false), 6);

        // A label appears only for a gain, or for a reduction in reload time. A zero change or a
        // change in the other direction leaves the label blank. A reload change of -0.5 shows as
        // "-0.5s".
        DamageUpgradeText.text = upgrade.Damage > 0 ? "+" + upgrade.Damage.ToString() : "";
        RangeUpgradeText.text = upgrade.Range > 0 ? "+" + upgrade.Range.ToString() + "ft" : "";
        StabilityUpgradeText.text = upgrade.Stability > 0 ? "+" + upgrade.Stability.ToString() + "%" : "";
        MaxZoomUpgradeText.text = upgrade.MaxZoom > 0 ? "+" + upgrade.MaxZoom.ToString() + "x" : "";
        ClipSizeUpgradeText.text = upgrade.ClipSize > 0 ? "+" + upgrade.ClipSize.ToString() : "";
        ReloadUpgradeText.text = upgrade.ReloadTime < 0 ? "-" + Mathf.Abs(upgrade.ReloadTime).ToString() + "s" : "";
    }

    /// <summary>
    /// Puts the base stats on the sliders and labels with their units, blanks the delta labels and
    /// collapses every overlay to width 0 and height 6.
    /// </summary>
    public void ResetWeaponData()
    {
        DamageSlider.value = ShownWeapon.Damage;
        RangeSlider.value = ShownWeapon.Range;
        StabilitySlider.value = ShownWeapon.Stability;
        MaxZoomSlider.value = ShownWeapon.MaxZoom;
        ClipSizeSlider.value = ShownWeapon.ClipSize;
        ReloadSlider.value = ShownWeapon.ReloadTime;

        DamageText.text = ShownWeapon.Damage.ToString();
        RangeText.text = ShownWeapon.Range.ToString() + "ft";
        StabilityText.text = ShownWeapon.Stability.ToString() + "%";
        MaxZoomText.text = ShownWeapon.MaxZoom.ToString() + "x";
        ClipSizeText.text = ShownWeapon.ClipSize.ToString();
        ReloadText.text = ShownWeapon.ReloadTime.ToString() + "s";

        DamageUpgradeText.text = "";
        RangeUpgradeText.text = "";
        StabilityUpgradeText.text = "";
        MaxZoomUpgradeText.text = "";
        ClipSizeUpgradeText.text = "";
        ReloadUpgradeText.text = "";

        DamageUpgrade.sizeDelta = new Vector2(0, 6);
        RangeUpgrade.sizeDelta = new Vector2(0, 6);
        StabilityUpgrade.sizeDelta = new Vector2(0, 6);
        MaxZoomUpgrade.sizeDelta = new Vector2(0, 6);
        ClipSizeUpgrade.sizeDelta = new Vector2(0, 6);
        ReloadUpgrade.sizeDelta = new Vector2(0, 6);
    }

    /// <summary>
    /// A value equal to slider.maxValue gives a width of 190. A gain is measured from newValue.
    /// Otherwise the width is taken from the slider's current value, and then the slider is moved
    /// to newValue, so the overlay marks the old length behind a shorter fill. For example, reload
    /// 3 going to 2 on max 5 gives width 114 and leaves the slider at 2. This only works right
    /// after ResetWeaponData.
    /// </summary>
    private float CalculateUpgradeSize(Slider slider, float newValue, bool isPositive = true)
    {
        if (isPositive)
        {
            return (newValue / slider.maxValue) * 190;
        }
        else
        {
            float size = (slider.value / slider.maxValue) * 190;
            slider.value = newValue;
            return size;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
