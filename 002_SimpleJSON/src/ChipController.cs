/*
 * Drives the chip on the betting slider. Throw launches a copy with a random physics velocity.
 * Place tweens a copy onto the top of the player's bet stack and hands it to physics on arrival.
 * Both record the copy in the slider's PlayerBets and parent it under Bets. The slider chip's tilt
 * animation is turned off while it slides and back on in the SlideDone callback.
 */
using UnityEngine;

public class ChipController : MonoBehaviour
{
    public ChipObject spawnChipLocal;
    public ChipObject spawnChipPrefab;
    public GameObject spawnChip;

    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();   
    }

    public void UpdateChipDisplay()
    {
        spawnChipLocal.UpdateDisplay();
        spawnChipPrefab.UpdateDisplay();
    }

    /// <summary>
    /// Bet value of this slider position, read from the local chip's Value.
    /// </summary>
    public double value
    {
        get
        {
            return spawnChipLocal.Value;
        }
    }

    public void Throw()
    {
        // The thrown copy takes this slider chip's current rotation.
        GameObject chip = Instantiate(spawnChip, ChipSliderController.instance.SpawnPoint.transform.position, Quaternion.Euler(new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z)));
        ChipSliderController.instance.PlayerBets.Add(chip);
        chip.transform.parent = ChipSliderController.instance.Bets.transform;

        Rigidbody rb = chip.GetComponent<Rigidbody>();
        rb.useGravity = true;
        rb.isKinematic = false;
        // Velocity in camera space: random x between -ThrowMaxLeft and ThrowMaxRight, y of 1 and z
        // of 0. It is turned into world space and scaled by ThrowSpeed, so every throw goes upward
        // with a random sideways spread.
        rb.velocity = Camera.main.transform.transform.TransformDirection(new Vector3(Common.RandomBetween(-ChipSliderController.instance.ThrowMaxLeft, ChipSliderController.instance.ThrowMaxRight), 1f, 0f)) * ChipSliderController.instance.ThrowSpeed;
        rb.rotation = Random.rotation;

        // Tweens the slider chip between a point at x = -1.5, level with the spawn point, and the
        // spawn point itself, with no completion callback.
        EnumeratorManager.instance.AddMoveTransform(gameObject.transform, new Vector3(-1.5f, ChipSliderController.instance.SpawnPoint.transform.position.y, ChipSliderController.instance.SpawnPoint.transform.position.z), ChipSliderController.instance.SpawnPoint.transform.position, ChipSliderController.instance.RespawnSpeed, false, true, false, null);
    }

    public void Place()
    {
        // Target is the top of the player's current bet stack, taken before the new chip is added.
        Vector3 pos = ChipSliderController.instance.HighestPoint(Common.Players.Player);

        GameObject chip = Instantiate(spawnChip, ChipSliderController.instance.SpawnPoint.transform.position, Quaternion.Euler(new Vector3(270f, 270f, 0f)));
        chip.transform.parent = ChipSliderController.instance.Bets.transform;
        ChipSliderController.instance.PlayerBets.Add(chip);

        // Physics is enabled only in the done callback, so the chip settles under gravity once it
        // reaches the stack.
        EnumeratorManager.instance.AddMoveTransform(chip.transform, moveTo: pos, moveSpeed: ChipSliderController.instance.PlaceSpeed, done: SlideChipToPositionDone);
        SlideToFront();
    }

    private void SlideToFront()
    {
        animator.SetBool("ChipTilt", false);
        // Uses the same two local-space points as SlideToBack, in the opposite order. Both end in
        // SlideDone, which turns the tilt back on.
        EnumeratorManager.instance.AddMoveTransformLocal(gameObject.transform, ChipSliderController.instance.SpawnPoint.transform.worldToLocalMatrix.MultiplyVector(-ChipSliderController.instance.SpawnPoint.transform.right), ChipSliderController.instance.SpawnPoint.transform.localPosition, ChipSliderController.instance.RespawnSpeed, false, true, false, SlideDone);
    }

    private void SlideToBack()
    {
        animator.SetBool("ChipTilt", false);
        EnumeratorManager.instance.AddMoveTransformLocal(gameObject.transform, ChipSliderController.instance.SpawnPoint.transform.localPosition, ChipSliderController.instance.SpawnPoint.transform.worldToLocalMatrix.MultiplyVector(-ChipSliderController.instance.SpawnPoint.transform.right), ChipSliderController.instance.RespawnSpeed, false, true, false, SlideDone);
    }

    private void SlideChipToPositionDone(object obj)
    {
        Transform t = (Transform)obj;
        Rigidbody rb = t.GetComponent<Rigidbody>();
        rb.useGravity = true;
        rb.isKinematic = false;
    }

    private void SlideDone(object obj)
    {
        animator.SetBool("ChipTilt", true);
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            SlideToFront();
        }
        else
        {
            SlideToBack();
        }
    }
}
