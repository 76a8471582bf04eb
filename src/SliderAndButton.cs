using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SliderAndButton : MonoBehaviour
{
	public UnityEvent<float> onValueChanged;

    private float nowValue = 0;       // 現在の値
	public Slider slider;
	public CommonButton decreaseBtn;
	public CommonButton increaseBtn;

	private float rate = 1;

	/// <summary>
	/// Maps the range 0..upperLimit onto a fixed 0..10 slider; with upperLimit 50, rate is 0.2 and
	/// a value of 25 shows as 5.
	/// </summary>
	public void init(float nowValue, float upperLimit)
	{
		this.rate = 10f / upperLimit;

		setCountWithoutNotify(nowValue * rate);
	}

	/// <summary>
	/// 通知つきでSliderの割合を設定する
	/// </summary>
	public void setCount(float value)
	{
		setCountWithoutNotify(value);
        onValueChanged?.Invoke(nowValue / rate);
    }
    
	public void setCountWithoutNotify(float value)
	{
		nowValue = Mathf.Clamp(value, 0, 10);
		slider.SetValueWithoutNotify(nowValue);

		updateButton();
	}

	/// <summary>
	/// step is in slider units, so 1 moves by one tenth of the range.
	/// </summary>
	public void onClickNumberBtn(int step)
	{
		setCount(nowValue + step);
	}

	private void updateButton()
	{
		decreaseBtn.interactable = nowValue > 0;
		increaseBtn.interactable = nowValue < 10;
	}

	// Start is called once before the first execution of Update after the MonoBehaviour is created
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
