/*
 * Builds and runs an eight-slot reward wheel. SyncWithNetworkData decides which slots hold
 * rewards. UpdateGUI creates or reuses the eight avatar panels and marks each slot, and Update
 * spins two ring objects while the wheel waits for a click. Clicking the wheel starts each
 * avatar's animation and hooks OnOpenSlot, which records the picked slot and sends the reward
 * request. UpdateBatQuaiInfo then places the received reward in that slot and redraws. Slot keys
 * in the dictionary are 1-based, while panel indices are 0-based.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BatQuaiPage : MonoBehaviour {

	private const int NUM_AVATAR = 8;
	public GameObject m_listAvatarPanel;
	public GameObject m_vongBatQuai;
	public GameObject m_animVongBQ;
	public GameObject m_animVongLua;

	/// <summary>
	/// Holds the eight panels in slot order. UpdateGUI fills it once and reuses it until
	/// SyncWithNetworkData clears it.
	/// </summary>
	private List<BatQuaiAvatar> m_listBatQuaiAvatar = new List<BatQuaiAvatar>();
	/// <summary>
	/// Maps a 1-based slot number to the reward type shown there. Slots not in this map get filler
	/// types in UpdateGUI.
	/// </summary>
	private Dictionary<int, BatQuaiAvatar.EBatQuaiAvatar> m_dictionaryBQAvatar = new Dictionary<int, BatQuaiAvatar.EBatQuaiAvatar>();
	/// <summary>
	/// Spin rates in degrees per second around z. After 2 seconds the accumulated angles are 180
	/// and -120.
	/// </summary>
	private Vector3 RATE_ROT_LEFT = new Vector3(0, 0, 90);
	private Vector3 RATE_ROT_RIGHT = new Vector3(0, 0, -60);
	private Vector3 m_currentRotLeft = Vector3.zero;
	private Vector3 m_currentRotRight = Vector3.zero;
	/// <summary>
	/// Set true only by a reset in SyncWithNetworkData and cleared by the first wheel click or by
	/// UpdateBatQuaiInfo. It gates both the spin in Update and the click handling.
	/// </summary>
	private bool m_enableAnim;
	/// <summary>
	/// The 1-based slot the player picked, or -1 while none is picked. OnOpenSlot accepts a pick
	/// only while it is -1.
	/// </summary>
	private int m_slotOpen = -1;
	private HTTPKyNgo110Response m_kyNgo110Response;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (m_enableAnim) {
			// Angles grow with frame time, so the spin speed does not depend on frame rate.
			// m_animVongBQ takes the -60 rate and m_animVongLua the 90 rate.
			m_currentRotLeft += RATE_ROT_LEFT * Time.deltaTime;
			m_currentRotRight += RATE_ROT_RIGHT * Time.deltaTime;
			m_animVongBQ.transform.localRotation = Quaternion.Euler(m_currentRotRight);
			m_animVongLua.transform.localRotation = Quaternion.Euler(m_currentRotLeft);
		}
	}

	public void SyncWithNetworkData(HTTPKyNgo110Response kyNgo110Response) {
		bool enableAnim = false;
		m_kyNgo110Response = kyNgo110Response;
		// A zero count resets the wheel: old panels are destroyed, all state is cleared and the
		// spin is enabled so the player can open a slot.
		if (m_kyNgo110Response.ThuongBatQuaiCount == 0) {
			foreach (Transform t in m_listAvatarPanel.transform) {
				GameObject.Destroy(t.gameObject);
			}
			m_listBatQuaiAvatar.Clear();
			enableAnim = true;
			m_slotOpen = -1;
			m_dictionaryBQAvatar.Clear();
		}

		// Reward slots are drawn only for a fresh wheel or when none are stored yet, so a later
		// sync keeps existing placements. The dictionary is always empty on entry here, so the
		// keys added below cannot collide.
		if (m_kyNgo110Response.ThuongBatQuaiCount == 0 || m_dictionaryBQAvatar.Count == 0) {
			if (HTTP.Instance.UserInfo.Data.Account.TanThuFlag != 0) {

				var cout = 0;
				// Each flagged reward takes the next entry of a shuffled list of slot numbers 1 to
				// 8, so rewards land on distinct random slots. There are eight flags at most, so
				// cout never passes the end of the array.
				var ranSlot = GetRandList(NUM_AVATAR);

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPANTRANGPHUNG)) {
					m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_1);
					cout++;
				}

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGARENA)) {
                    m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_2);
					cout++;
				}

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGAS)) {
                    m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_3);
					cout++;
				}

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGCHUNG)) {
                    m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_4);
					cout++;
				}

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGDOTPHA)) {
                    m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_5);
					cout++;
				}

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGHAITAC)) {
                    m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_10);
					cout++;
				}

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGLUYENCONG)) {
                    m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_VIEN_THUA_CHI);
					cout++;
				}

				if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGTONGTHU)) {
                    m_dictionaryBQAvatar.Add(ranSlot[cout], BatQuaiAvatar.EBatQuaiAvatar.EBQ_CHAN_VU_KIEM);
					cout++;
				}
			}
		}
		UpdateGUI(enableAnim);
	}

	/// <summary>
	/// Returns the values 1 to max, each once, in random order. Entries start at 0 and are set to
	/// index+1 the first time they are touched, then position ind is swapped with a random
	/// position. For max 3 with random picks 2, 0, 2 the array goes [3,0,1], then [2,3,1], then
	/// stays unchanged, giving [2,3,1].
	/// </summary>
	private int[] GetRandList(int max) {
		int[] temp = new int[max];
		int rand;
		int sl;
		for(int ind = 0; ind < max; ind++) {
			rand = UnityEngine.Random.Range(0, max);
			temp[rand] = (temp[rand] == 0 ? rand + 1 : temp[rand]);
			temp[ind] = (temp[ind] == 0 ? ind + 1 : temp[ind]);
			sl = temp[ind];
			temp[ind] = temp[rand];
			temp[rand] = sl;
		}
		return temp;
	}

	/// <summary>
	/// Stores the spin flag, then walks all eight slots. Panels are instantiated from the prefab
	/// while the list holds fewer than eight; otherwise each is reused by index.
	/// </summary>
	private void UpdateGUI(bool enableAnim) {
		m_enableAnim = enableAnim;
		GameObject clone;
		BatQuaiAvatar panel;
		BatQuaiAvatar.EBatQuaiAvatar avatarType = BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_1;
		BatQuaiAvatar.EBQStatus state = BatQuaiAvatar.EBQStatus.EBQS_CLOSE;
		int cout = 0;
		int count = 0;
		for(int i = 0; i < NUM_AVATAR; i++) {
			if (m_listBatQuaiAvatar.Count != NUM_AVATAR) {
				clone = (GameObject)Instantiate(Resources.Load("Prefab/GUI/BatQuaiAvatar"));
				panel = clone.GetComponent<BatQuaiAvatar>();
				m_listBatQuaiAvatar.Add(panel);
			} else {
				panel = m_listBatQuaiAvatar[i];;
			}

			// Slot keys are 1-based, so panel i reads key i+1.
			if (m_dictionaryBQAvatar.ContainsKey((i + 1))) {
				avatarType = m_dictionaryBQAvatar[(i + 1)];
				count++;
				state = BatQuaiAvatar.EBQStatus.EBQS_RECEIVE;
			} else {
				// A slot without a reward gets a filler type taken from the enum in integer order,
				// skipping any type already used as a reward. Because cout carries over between
				// slots, no filler type repeats.
				state = BatQuaiAvatar.EBQStatus.EBQS_OPEN;
				do {
					avatarType = (BatQuaiAvatar.EBatQuaiAvatar)cout;
					cout++;
				}while(m_dictionaryBQAvatar.ContainsValue(avatarType));
			}
			// Reparenting can change scale and rotation, so both are reset before the panel gets
			// its index, type, state and the ring's position.
			panel.gameObject.transform.parent = m_listAvatarPanel.transform;
			panel.gameObject.transform.localScale = Vector3.one;
			panel.gameObject.transform.localRotation = Quaternion.identity;
			panel.Set(i, avatarType, state, m_vongBatQuai.transform.localPosition);
		}
	}

	/// <summary>
	/// Only the first click after a reset starts the avatars and wires OnOpenSlot; clearing the
	/// flag also stops the spin. Later clicks show the popup only when the day's reward count is
	/// above zero.
	/// </summary>
	private void VongBatQuaiClick() {
		if (m_enableAnim) {
			for(int i = 0; i < m_listBatQuaiAvatar.Count; i++) {
				m_listBatQuaiAvatar[i].StartAnim();
				m_listBatQuaiAvatar[i].OnClickAvatar = OnOpenSlot;
			}
			m_enableAnim = false;
		} else if (m_kyNgo110Response.ThuongBatQuaiCount > 0) {
			MessagePopup.Create("Đã nhận thưởng của ngày hôm nay");
		}
	}

	/// <summary>
	/// Only the first pick is kept until a sync resets m_slotOpen to -1. The 0-based panel index is
	/// stored 1-based to match the dictionary keys.
	/// </summary>
	private void OnOpenSlot(int slot) {
		if (m_slotOpen < 0) {
			
			m_slotOpen = slot + 1;
			HTTP.Instance.RequestNhanThuongBatQuai(HTTP.Instance.WaitForRequestNhanThuongBatQuai);
		}
	}

	/// <summary>
	/// Handles the reward response. It checks the flags in the same order as SyncWithNetworkData
	/// and assigns the first flagged type not yet on the wheel to the picked slot. If every flagged
	/// type is already present, nothing is added. The redraw turns the spin off.
	/// </summary>
	public void UpdateBatQuaiInfo(HTTPKyNgo110Response kyNgo110Response) {

		if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPANTRANGPHUNG)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_1)) {
			m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_1);
		} else if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGARENA)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_2)) {
                m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_2);
		} else if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGAS)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_3)) {
                m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_3);
		} else if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGCHUNG)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_4)) {
                m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_4);
		} else if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGDOTPHA)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_5)) {
                m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_5);
		} else if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGHAITAC)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_10)) {
                m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_VANG_10);
		} else if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGLUYENCONG)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_VIEN_THUA_CHI)) {
                m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_VIEN_THUA_CHI);
		} else if (KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)HTTPVipFlagConfigResponse.EVipType.EVP_VP_VIPNGANRAOLANGTONGTHU)
		    && !m_dictionaryBQAvatar.ContainsValue(BatQuaiAvatar.EBatQuaiAvatar.EBQ_CHAN_VU_KIEM)) {
                m_dictionaryBQAvatar.Add(m_slotOpen, BatQuaiAvatar.EBatQuaiAvatar.EBQ_CHAN_VU_KIEM);
		}
		m_kyNgo110Response = kyNgo110Response;
		UpdateGUI(false);
	}
}
