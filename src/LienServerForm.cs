using UnityEngine;
using System;
/*
 * LienServerForm là cái form hiển thị lịch sử giải đấu sau khi kết thúc
 */
public class LienServerForm : BaseForm
{
	public GameObject CaNhanGroup;
	public GameObject TapTheGroup;
	public GameObject CaNhanVongDauSlider;
	public GameObject CaNhanTranDauRoot;
	public GameObject TapTheVongDauSlider;
	public GameObject TapTheTranDauRoot;
	public TranDauItem TranDauItemPrefab;
	public LienServerKetQuaItem KetQuaCaNhanItemPrefab;
	public LienServerKetQuaItem KetQuaTapTheItemPrefab;
	public GameObject VongDauItemPrefab;
	public UILabel CaNhanLabel;
	public UILabel TapTheLabel;
	
	//0 là tab tập thể, 1 là tab cá nhân
	private int m_Tab;
	
	
	public LienServerForm()
	{
		
	}
	
	public override void OnActive()
	{
		base.OnActive ();
		SyncWithNetworkData ();
	}
	
	public override void OnDeactive()
	{
		base.OnDeactive ();
	}
	
	public void OnSelectCaNhanTab(bool isActive)
	{
		if (!isActive) {
			return;
		}
		
		if (m_Tab == 1) {
			return;
		}
		
		m_Tab = 1;
		SyncWithNetworkData ();
	}
	
	public void OnSelectTapTheTab(bool isActive)
	{
		if (!isActive) {
			return;
		}
		
		if (m_Tab == 0) {
			return;
		}
		
		m_Tab = 0;
		SyncWithNetworkData ();
	}
	
	public void ChangeToVongDau(int vong_dau)
	{
		if (m_Tab == 0) { //TAP_THE
			//vong dau hop le
			if (vong_dau >= 0 && vong_dau < HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau.Count) {
				//xoa tran dau cu
				foreach (Transform child in TapTheTranDauRoot.transform) {
	        		GameObject.Destroy(child.gameObject);
				}
				
				int tran_dau_idx = 0;
				Vector3 tran_dau_start = new Vector3 (0, 230, 0);
				Vector3 tran_dau_inc = new Vector3 (0, -130, 0);
				
				//construct tran dau moi
				//tinh vong dau so may
				HTTPVongDauTapThe vong_dau_param = HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau[vong_dau];
				foreach (HTTPTranDauTapThe tran_entry in vong_dau_param.ListTranDau) {
					//tao ra tran dau tap the
					TranDauItem ins_tran_dau = (TranDauItem) GameObject.Instantiate (TranDauItemPrefab);
					
					ins_tran_dau.transform.parent = TapTheTranDauRoot.transform;
					
					//bug unity khi tinh rotation, scale will be zero
					ins_tran_dau.transform.localScale = new Vector3 (1, 1, 1);
								
					//set position
					ins_tran_dau.transform.localPosition = tran_dau_start + tran_dau_inc * tran_dau_idx;
					ins_tran_dau.name = "Tran" + tran_dau_idx;
					
					//set data
					ins_tran_dau.Set (tran_entry, vong_dau);
					
					tran_dau_idx++;
				}
			} //neu nhu vong dau = size thi phai tinh toan hien thi : vong dau la cac thu fail het
			else if (vong_dau > 0 && vong_dau == HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau.Count) {
				//xoa tran dau cu
				foreach (Transform child in TapTheTranDauRoot.transform) {
	        		GameObject.Destroy(child.gameObject);
				}
				
				HTTPVongDauTapThe vong_dau_param = HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau[HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau.Count - 1];
				string ketqua = string.Empty;
				if (vong_dau_param.ListTranDau.Count == 1) {
					if (vong_dau_param.ListTranDau[0].Status == KetQuaTranDauLienServer.PLAYER1_WIN) {
						ketqua = string.Format("s{0}.{1} vô địch", vong_dau_param.ListTranDau[0].Server1, vong_dau_param.ListTranDau[0].Server1Name);
					} else if (vong_dau_param.ListTranDau[0].Status == KetQuaTranDauLienServer.PLAYER2_WIN) {
						ketqua = string.Format("s{0}.{1} vô địch", vong_dau_param.ListTranDau[0].Server2, vong_dau_param.ListTranDau[0].Server2Name);
					}
				}
				
				//tao ra item cuoi cung
				LienServerKetQuaItem ketqua_tapthe_instance = (LienServerKetQuaItem) GameObject.Instantiate (KetQuaTapTheItemPrefab);
				ketqua_tapthe_instance.transform.parent = TapTheTranDauRoot.transform;

				//bug unity khi tinh rotation, scale will be zero
				ketqua_tapthe_instance.transform.localScale = new Vector3 (1, 1, 1);

				//set position
				ketqua_tapthe_instance.transform.localPosition = new Vector3 (0, 0, 0);
				ketqua_tapthe_instance.Set(ketqua, false);
			}
			
			UIDraggablePanel tran_dau_drag = TapTheTranDauRoot.GetComponent<UIDraggablePanel>();
			tran_dau_drag.ResetPosition();
		} else { //CA NHAN
			//vong dau hop le
			if (vong_dau >= 0 && vong_dau < HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau.Count) {
				//xoa tran dau cu
				foreach (Transform child in CaNhanTranDauRoot.transform) {
	        		GameObject.Destroy(child.gameObject);
				}
				
				int tran_dau_idx = 0;
				Vector3 tran_dau_start = new Vector3 (0, 230, 0);
				Vector3 tran_dau_inc = new Vector3 (0, -130, 0);
				
				//construct tran dau moi
				//tinh vong dau so may
				HTTPVongDauCaNhan vong_dau_param = HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau[vong_dau];
				foreach (HTTPTranDauCaNhan tran_entry in vong_dau_param.ListTranDau) {
					//tao ra tran dau ca nhan
					TranDauItem ins_tran_dau = (TranDauItem) GameObject.Instantiate (TranDauItemPrefab);
					
					ins_tran_dau.transform.parent = CaNhanTranDauRoot.transform;
					
					//bug unity khi tinh rotation, scale will be zero
					ins_tran_dau.transform.localScale = new Vector3 (1, 1, 1);
								
					//set position
					ins_tran_dau.transform.localPosition = tran_dau_start + tran_dau_inc * tran_dau_idx;
					ins_tran_dau.name = "Tran" + tran_dau_idx;
					
					//set data
					ins_tran_dau.Set (tran_entry, vong_dau);
					
					tran_dau_idx++;
				}
			} //neu nhu vong dau = size thi phai tinh toan hien thi : vong dau la cac thu fail het
			else if (vong_dau > 0 && vong_dau == HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau.Count) {
				//xoa tran dau cu
				foreach (Transform child in CaNhanTranDauRoot.transform) {
	        		GameObject.Destroy(child.gameObject);
				}
				
				HTTPVongDauCaNhan vong_dau_param = HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau[HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau.Count - 1];
				string ketqua = string.Empty;
				if (vong_dau_param.ListTranDau.Count == 1) {
					if (vong_dau_param.ListTranDau[0].Status == KetQuaTranDauLienServer.PLAYER1_WIN) {
						ketqua = string.Format("s{0}.{1}", vong_dau_param.ListTranDau[0].player1Server, vong_dau_param.ListTranDau[0].player1Name);
					} else if (vong_dau_param.ListTranDau[0].Status == KetQuaTranDauLienServer.PLAYER2_WIN) {
						ketqua = string.Format("s{0}.{1}", vong_dau_param.ListTranDau[0].player2Server, vong_dau_param.ListTranDau[0].player2Name);
					}
				}
				
				//tao ra item cuoi cung
				LienServerKetQuaItem ketqua_tapthe_instance = (LienServerKetQuaItem) GameObject.Instantiate (KetQuaCaNhanItemPrefab);
				ketqua_tapthe_instance.transform.parent = CaNhanTranDauRoot.transform;

				//bug unity khi tinh rotation, scale will be zero
				ketqua_tapthe_instance.transform.localScale = new Vector3 (1, 1, 1);

				//set position
				ketqua_tapthe_instance.transform.localPosition = new Vector3 (0, 0, 0);
				ketqua_tapthe_instance.Set(ketqua, true);
			}
			
			UIDraggablePanel tran_dau_drag = CaNhanTranDauRoot.GetComponent<UIDraggablePanel>();
			tran_dau_drag.ResetPosition();
		}
	}
	
	public void OnTheLeClick()
	{
		if (m_Tab == 0) {
			LongMessageOKPopup.Create ("Thể lệ Quần Anh Chiến", HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.TheLe);
		} else {
			LongMessageOKPopup.Create ("Thể lệ Thiên Hạ Đệ Nhất", HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.TheLe);
		}
	}
	
	public void SyncAccountInfo ()
	{
		AccountInfoGUI account_info = this.gameObject.GetComponent<AccountInfoGUI>();
		account_info.SyncWithNetworkData();
	}

	public void SyncWithNetworkData()
	{
		AccountInfoGUI account_info = this.gameObject.GetComponent<AccountInfoGUI>();
		account_info.SyncWithNetworkData();
		
		if (m_Tab == 0) {
			NGUITools.SetActive (CaNhanGroup, false);
			NGUITools.SetActive (TapTheGroup, true);
			
			//cap nhat thong tin
			TapTheLabel.text = HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ThongTinTiepTheo;
			
			//xoa vong dau cu
			foreach (Transform child in TapTheVongDauSlider.transform) {
        		GameObject.Destroy(child.gameObject);
			}
			
			int vong_dau_item = 0;
			Vector3 vong_dau_idx_start = new Vector3 (-250, 0, 0);
			Vector3 vong_dau_idx_inc = new Vector3 (160, 0, 0);
			//tao ra vong dau :
			foreach (HTTPVongDauTapThe vong_dau_param in HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau) {
				string str_vong = "Vòng " + (vong_dau_item + 1);
				GameObject ins_vong_dau = (GameObject) GameObject.Instantiate (VongDauItemPrefab);
				UILabel label_vong = ins_vong_dau.GetComponentInChildren<UILabel> ();
				label_vong.text = str_vong;
				
				ins_vong_dau.transform.parent = TapTheVongDauSlider.transform;
				
				//bug unity khi tinh rotation, scale will be zero
				ins_vong_dau.transform.localScale = new Vector3 (1, 1, 1);
				
				//set position
				ins_vong_dau.transform.localPosition = vong_dau_idx_start + vong_dau_idx_inc * (vong_dau_item);
				ins_vong_dau.name = "Vong" + vong_dau_item;
				
				UICheckbox radio = ins_vong_dau.GetComponentInChildren<UICheckbox>();
				if (radio != null) {
					radio.radioButtonRoot = TapTheVongDauSlider.transform;
				}
				
				VongDauSliderItem slider = ins_vong_dau.GetComponent<VongDauSliderItem>();
				slider.m_iVongDauIdx = vong_dau_item;
				
				vong_dau_item++;
			}
			
			//neu nhu truoc vong dau co play, kiem tra neu vong dau = 1 -> ket qua cuoi cung
			if (HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau.Count > 0) {
				HTTPVongDauTapThe vong_dau_last = HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau[HTTP.Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau.Count - 1];
				if (vong_dau_last.ListTranDau.Count == 1) {
					if (vong_dau_last.ListTranDau[0].Status != KetQuaTranDauLienServer.NO_RESULT) {
						//unlocked item
						string str_vong = "Kết quả";
						
						GameObject ins_vong_dau = (GameObject) GameObject.Instantiate (VongDauItemPrefab);
						UILabel label_vong = ins_vong_dau.GetComponentInChildren<UILabel> ();
						label_vong.text = str_vong;

						ins_vong_dau.transform.parent = TapTheVongDauSlider.transform;

						//bug unity khi tinh rotation, scale will be zero
						ins_vong_dau.transform.localScale = new Vector3 (1, 1, 1);

						//set position
						ins_vong_dau.transform.localPosition = vong_dau_idx_start + vong_dau_idx_inc * (vong_dau_item);
						ins_vong_dau.name = "Vong KetQua";
						
						UICheckbox radio = ins_vong_dau.GetComponentInChildren<UICheckbox>();
						if (radio != null) {
							radio.radioButtonRoot = TapTheVongDauSlider.transform;
						}

						VongDauSliderItem slider = ins_vong_dau.GetComponent<VongDauSliderItem>();
						slider.m_iVongDauIdx = vong_dau_item;
						
						vong_dau_item++;
					}
				}
			}
			
			UIDraggablePanel drag_slider = TapTheVongDauSlider.GetComponent<UIDraggablePanel>();
			drag_slider.relativePositionOnReset = new Vector2 (1, 0);
			drag_slider.ResetPosition ();
			
			ChangeToVongDau(vong_dau_item - 1);
		} else { //CA NHAN
			NGUITools.SetActive (CaNhanGroup, true);
			NGUITools.SetActive (TapTheGroup, false);
			
			//cap nhat thong tin
			CaNhanLabel.text = HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ThongTinTiepTheo;
			
			//xoa vong dau cu
			foreach (Transform child in CaNhanVongDauSlider.transform) {
        		GameObject.Destroy(child.gameObject);
			}
			
			int vong_dau_item = 0;
			Vector3 vong_dau_idx_start = new Vector3 (-250, 0, 0);
			Vector3 vong_dau_idx_inc = new Vector3 (160, 0, 0);
			//tao ra vong dau :
			foreach (HTTPVongDauCaNhan vong_dau_param in HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau) {
				string str_vong = "Vòng " + (vong_dau_item + 1);
				GameObject ins_vong_dau = (GameObject) GameObject.Instantiate (VongDauItemPrefab);
				UILabel label_vong = ins_vong_dau.GetComponentInChildren<UILabel> ();
				label_vong.text = str_vong;
				
				ins_vong_dau.transform.parent = CaNhanVongDauSlider.transform;
				
				//bug unity khi tinh rotation, scale will be zero
				ins_vong_dau.transform.localScale = new Vector3 (1, 1, 1);
				
				//set position
				ins_vong_dau.transform.localPosition = vong_dau_idx_start + vong_dau_idx_inc * (vong_dau_item);
				ins_vong_dau.name = "Vong" + vong_dau_item;
				
				UICheckbox radio = ins_vong_dau.GetComponentInChildren<UICheckbox>();
				if (radio != null) {
					radio.radioButtonRoot = CaNhanVongDauSlider.transform;
				}
				
				VongDauSliderItem slider = ins_vong_dau.GetComponent<VongDauSliderItem>();
				slider.m_iVongDauIdx = vong_dau_item;

				vong_dau_item++;
			}
			
			//neu nhu truoc vong dau co play, kiem tra neu vong dau = 1 -> ket qua cuoi cung
			if (HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau.Count > 0) {
				HTTPVongDauCaNhan vong_dau_last = HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau[HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau.Count - 1];
				if (vong_dau_last.ListTranDau.Count == 1) {
					if (vong_dau_last.ListTranDau[0].Status != KetQuaTranDauLienServer.NO_RESULT) {
						//unlocked item
						string str_vong = "Kết quả";
						
						GameObject ins_vong_dau = (GameObject) GameObject.Instantiate (VongDauItemPrefab);
						UILabel label_vong = ins_vong_dau.GetComponentInChildren<UILabel> ();
						label_vong.text = str_vong;

						ins_vong_dau.transform.parent = CaNhanVongDauSlider.transform;

						//bug unity khi tinh rotation, scale will be zero
						ins_vong_dau.transform.localScale = new Vector3 (1, 1, 1);

						//set position
						ins_vong_dau.transform.localPosition = vong_dau_idx_start + vong_dau_idx_inc * (vong_dau_item);
						ins_vong_dau.name = "Vong KetQua";
						
						UICheckbox radio = ins_vong_dau.GetComponentInChildren<UICheckbox>();
						if (radio != null) {
							radio.radioButtonRoot = CaNhanVongDauSlider.transform;
						}

						VongDauSliderItem slider = ins_vong_dau.GetComponent<VongDauSliderItem>();
						slider.m_iVongDauIdx = vong_dau_item;
						
						vong_dau_item++;
					}
				}
			}
			
			UIDraggablePanel drag_slider = CaNhanVongDauSlider.GetComponent<UIDraggablePanel>();
			drag_slider.relativePositionOnReset = new Vector2 (1, 0);
			drag_slider.ResetPosition ();
			
			ChangeToVongDau(vong_dau_item - 1);
		}
	}
}
