/*
 * Photographs the character and slides the photo into view. Initialize copies the anchor's start
 * position, rotation, camera offset, camera size and reveal position. TakeAndRevealPhoto then
 * poses the character, aims an orthographic camera, renders it into a texture and hands the
 * texture to the photo. It then tweens the anchor to the reveal position, after which the
 * reveal-done delegate fires.
 */
using UnityEngine;

public class PhotoshootPhotoAnchor : MonoBehaviour {

	public delegate void OnPhotoTaken();

	public delegate void OnPhotoRevealDone();

	//--------------//
	// Public Fields /
	//--------------//

	public OnPhotoRevealDone OnPhotoRevealDoneDelegate { get { return m_OnPhotoRevealDone; } set { m_OnPhotoRevealDone = value; } }

	public MeshRenderer PhotoMesh { get { return m_Photo.PhotoMesh; } }

	//---------------//
	// Private Fields /
	//---------------//

	// Display Settings
	private const float REVEAL_TIME = 0.5f;
	private const int PHOTO_WIDTH = 494;
	private const int PHOTO_HEIGHT = 579;

	// Private Fields
	private OnPhotoRevealDone m_OnPhotoRevealDone;
	private Vector3 m_CameraOffset;
	private float m_CameraSize;
	private Vector3 m_RevealPosition;

	[SerializeField]
	[Header("Photo")]
	private PhotoShootPhoto m_Photo;
	
	//----------------//
	// Public Methods /
	//----------------//

	public void Initialize(PhotoShootAnchorContainer.AnchorValues anchorValues) {
		m_Photo.Initialize(); 
		transform.localPosition = anchorValues.StartPosition;
		transform.localEulerAngles = anchorValues.Rotation;
		m_CameraOffset = anchorValues.CameraOffset;
		m_CameraSize = anchorValues.CameraSize;
		m_RevealPosition = anchorValues.RevealPosition;
	}

	//-----------------//
	// Private Methods /
	//-----------------//
	
	private void RevealPhoto() {
		// iTween calls PhotoRevealDone by name on this gameObject when the move ends, so renaming
		// that method would break the reveal callback without any error. The target position is
		// local to the parent.
		iTween.MoveTo(gameObject, iTween.Hash("position", m_RevealPosition,
		                                	   "time", REVEAL_TIME,
		                                	   "oncomplete", "PhotoRevealDone", "oncompletetarget", gameObject,
		                                	   "islocal", true));
	}

	private void PhotoRevealDone() {
		if(m_OnPhotoRevealDone != null) {
			m_OnPhotoRevealDone();
		}
	}

	public System.Collections.IEnumerator TakeAndRevealPhoto(Camera cameraToUse, IdleAnimationCharacterBehaviour photoPoseBehaviour, OnPhotoTaken onPhotoTaken = null) {
		// Setup camera for screenshot.
		Character character = StepManager.Instance.PersistentObjects["Character"].GetComponent<Character>();
		if(character != null) {
			character.ChangeBehaviour(photoPoseBehaviour);
		}

		// Waits one full length of the pose animation so the character is in pose before the
		// camera moves.
		yield return new WaitForSeconds(character.AnimationController.CharacterAnimation[photoPoseBehaviour.IdleAnimationData.AnimationName].length);

		cameraToUse.transform.position = StepManager.Instance.PersistentObjects["Character"].transform.position + m_CameraOffset;
		// Only x and y follow the character plus the offset; z is forced to -500 whatever the
		// character's depth.
		cameraToUse.transform.position = new Vector3(cameraToUse.transform.position.x, cameraToUse.transform.position.y, -500f);
		cameraToUse.orthographicSize = m_CameraSize;
		
		// Wait until end of frame for screenshot.
		yield return new WaitForEndOfFrame();
		
		// Take screenshot.
		const float aspectRatio = (float)PHOTO_WIDTH/(float)PHOTO_HEIGHT;
		// Height is the screen height, floored at 768, times 0.75390625, and the width keeps the
		// 494:579 ratio. For any screen height up to 768 this gives 768 × 0.75390625 = 579, so the
		// texture is 494 by 579.
		float textureHeight = (Mathf.Max(Screen.height, 768.0f) * 0.75390625f);
		Texture2D photoTexture = ImageManager.RenderToTexture(cameraToUse, (int)(textureHeight*aspectRatio), (int)textureHeight,
		                                                      TextureFormat.RGB24, RenderTextureFormat.Default, null, true, false);

		yield return photoTexture;

		m_Photo.SetPhoto(photoTexture);
		
		if(onPhotoTaken != null) {
			onPhotoTaken();
		}

		RevealPhoto();
	}
}
