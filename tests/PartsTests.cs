/*
 * Builds small scenes or whole games through the Host and Play helpers and checks four parts: the
 * lava's scrolling texture, the wheel controller's spin and motion amount, the material factory's
 * per-shader cache and its disposal, and the bait's eating and refill.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PartsTests
{
	[Fact]
	public void TheLavaScrollsWithTime()
	{
		Play.NewGame();
		Lava lava = UnityEngine.Object.FindObjectsOfType<Lava>()[0];
		float start = Time.time;
		Play.Wait(2);
		// The expected offset is speed times the measured time plus one Play.FrameTime, compared
		// to three decimal places.
		Assert.Equal(lava.speed * (Time.time - start + Play.FrameTime), lava.mat.GetTextureOffset(Shader.PropertyToID("_MainTex")).y, 3);
	}

	[Fact]
	public void ArrowKeysSpinTheWheelAndItsMotionAmountFollows()
	{
		Host.NewScene();
		GameObject go = new GameObject("Wheel");
		go.AddComponent<Rigidbody>().useGravity = false;
		Renderer renderer = go.AddComponent<Renderer>();
		renderer.material = new Material(new Shader("Motion"));
		ExampleWheelController wheel = go.AddComponent<ExampleWheelController>();
		wheel.acceleration = 50;
		wheel.motionVectorRenderer = renderer;
		Host.EndScene();
		int motion = Shader.PropertyToID("_MotionAmount");

		Input.Press(KeyCode.UpArrow);
		Play.Wait(0.2f);
		float spin = go.GetComponent<Rigidbody>().angularVelocity.x;
		Assert.InRange(spin, -10, -3);
		// The motion amount is expected to be minus the x spin over 100, to one decimal place: a
		// spin of -5 would give 0.05.
		Assert.Equal(-spin / 100, renderer.material.GetFloat(motion), 1);
		Play.Wait(1);
		// After a further second of pressing, the amount is expected to hold exactly at 0.25;
		// holding the down arrow for 3 seconds gives -0.25.
		Assert.Equal(0.25f, renderer.material.GetFloat(motion));
		Input.Release(KeyCode.UpArrow);

		Input.Press(KeyCode.DownArrow);
		Play.Wait(3);
		Input.Release(KeyCode.DownArrow);
		Assert.Equal(-0.25f, renderer.material.GetFloat(motion));
	}

	[Fact]
	public void TheMaterialFactoryMakesOneMaterialPerShaderAndDisposesThem()
	{
		var factory = new MaterialFactory();
		// The stub's Shader.Find gives null for a name no Shader was made with, and in this case
		// Get is expected to throw.
		Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
		new Shader("Hidden/Post FX/Missing");
		new Shader("Blur");
		Material missing = factory.Get("Hidden/Post FX/Missing");
		// The "Hidden/Post FX/" prefix is expected to become "PostFX - ", and a name without that
		// prefix, like "Blur", still gets "PostFX - " in front.
		Assert.Equal("PostFX - Missing", missing.name);
		Assert.Equal(HideFlags.DontSave, missing.hideFlags);
		Assert.Same(missing, factory.Get("Hidden/Post FX/Missing"));
		Assert.Equal("PostFX - Blur", factory.Get("Blur").name);

		factory.Dispose();
		// A destroyed Object reads as false, so this checks that Dispose destroyed the cached
		// material and the next Get makes a new one.
		Assert.False(missing);
		Assert.NotSame(missing, factory.Get("Hidden/Post FX/Missing"));
	}

	[Fact]
	public void BaitIsEatenByTheAmountGivenAndRefillsWhenEnabled()
	{
		Host.NewScene();
		Bait bait = new GameObject("Bait").AddComponent<Bait>();
		bait.maxAmount = 4;
		bait.mesh = new GameObject("Mesh").transform;
		bait.mesh.SetParent(bait.transform);
		Host.EndScene();
		// With maxAmount 4, eating 1 leaves 3 and the mesh scale is expected at 3 / 4 = 0.75;
		// eating the last 3 deactivates the bait, and reactivating it refills to 4.
		bait.Eat(1);
		Assert.Equal(3, bait.amount);
		Assert.Equal(0.75f, bait.mesh.localScale.x);
		bait.Eat(3);
		Assert.False(bait.gameObject.activeSelf);
		bait.gameObject.SetActive(true);
		Assert.Equal(4, bait.amount);
	}
}
