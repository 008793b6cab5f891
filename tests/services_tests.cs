// Tests for the outside-service stand-ins (ads, billing) driven through the game's own scripts.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class services_tests
{
	/// <summary>
	/// xUnit builds a fresh instance of this class for every test, so these resets run before each
	/// one and no listener, shown ad or purchase state carries over from another test.
	/// </summary>
	public services_tests()
	{
		Host.Reset();
		Advertisement.Reset();
		UnityPurchasing.Reset();
	}

	// A Purchaser set up as in the scene: products filled in before Awake runs.
	static Purchaser make_purchaser()
	{
		GameObject go = new GameObject("purchaser");
		// The object is made inactive first so that Unity holds back Awake on AddComponent until
		// the products below are filled in; activating it on 124 then runs Awake with them in
		// place.
		go.SetActive(false);
		Purchaser pr = go.AddComponent<Purchaser>();
		Purchaser._products_id p = new Purchaser._products_id();
		p.name = "coins_pack";
		p.ID = "com.game.coins_pack";
		p.P_type = ProductType.Consumable;
		// Both events are given instances so the tests can add listeners to them without a null
		// check.
		p.OnSuccess = new UnityEngine.Events.UnityEvent();
		p.OnFail = new UnityEngine.Events.UnityEvent();
		pr.products = new Purchaser._products_id[] { p };
		go.SetActive(true);
		Host.Step();
		return pr;
	}

	[Fact]
	public void services_purchase_unpaid_runs_fail_purchase()
	{
		Purchaser pr = make_purchaser();
		bool failed = false, cancelled = false, paid = false;
		pr.fail_purchase.AddListener(() => failed = true);
		pr.cancel_action.AddListener(() => cancelled = true);
		pr.products[0].OnSuccess.AddListener(() => paid = true);

		// PurchaseEnable is true even though the purchase below fails, so being able to buy does
		// not mean a payment is accepted.
		Assert.True(pr.PurchaseEnable());
		// Nothing here sets AcceptPaymentsForTests, so the purchase must end in fail_purchase
		// alone, with neither cancel_action nor the product's OnSuccess raised.
		pr.Purchase("coins_pack");

		Assert.True(failed);
		Assert.False(cancelled);
		Assert.False(paid);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void services_purchase_paid_only_when_test_allows()
	{
		Purchaser pr = make_purchaser();
		bool failed = false, paid = false;
		pr.fail_purchase.AddListener(() => failed = true);
		pr.products[0].OnSuccess.AddListener(() => paid = true);

		// The flag lives on UnityPurchasing, not on the purchaser, and it has to be set before
		// Purchase is called.
		UnityPurchasing.AcceptPaymentsForTests = true;
		pr.Purchase("coins_pack");

		Assert.True(paid);
		Assert.False(failed);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void services_restore_on_android_runs_fail_action()
	{
		Purchaser pr = make_purchaser();
		bool failed = false, restored = false, restore_failed = false;
		pr.fail_action.AddListener(() => failed = true);
		pr.restore_action.AddListener(() => restored = true);
		pr.restore_fail_action.AddListener(() => restore_failed = true);

		// Restore is expected to end in the general fail_action, while restore_action and
		// restore_fail_action both stay silent.
		pr.RestorePurchases();

		Assert.True(failed);
		Assert.False(restored);
		Assert.False(restore_failed);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void services_ads_button_follows_initialization()
	{
		GameObject btn_go = new GameObject("ads_button");
		Button button = btn_go.AddComponent<Button>();
		UnityAdsButton ads_button = btn_go.AddComponent<UnityAdsButton>();
		// placementId is a private instance field, so it is set through reflection; if the field
		// is renamed, GetField returns null and SetValue throws.
		typeof(UnityAdsButton).GetField("placementId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(ads_button, "rewardedVideo");
		// With no initializer in the scene, the button stays non-interactable and a click shows no
		// ad.
		Host.Frames(2);
		Assert.False(button.interactable);
		button.Click();
		Assert.Empty(Advertisement.shown);

		GameObject init_go = new GameObject("ads_init");
		init_go.AddComponent<UnityAdsInitializer>();
		// Once an initializer exists, two frames are enough for Advertisement to report
		// initialized and for the button to turn interactable without the test touching it.
		Host.Frames(2);
		Assert.True(Advertisement.isInitialized);
		Assert.True(button.interactable);

		button.Click();
		// Exactly one ad is shown, and it uses the placement set through reflection.
		Assert.Equal(new string[] { "rewardedVideo" }, Advertisement.shown.ToArray());
		Assert.Empty(Host.errors);
	}
}
