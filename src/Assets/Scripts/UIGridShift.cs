using UnityEngine;

public class UIGridShift : MonoBehaviour {

	public UIGrid grid;
	public GameObject arrowPrevious;
	public GameObject arrowNext;
	public int visibleCells = 4;

	private int m_index = 0;

	public void Reset() {
		Shift(-m_index);
	}

	public void InitializeArrows() {
		int count = 0;
		for (int i = 0; i < grid.transform.childCount; ++i) {
			if (grid.transform.GetChild(i).gameObject.activeSelf) count++;
		}
		if (arrowPrevious) arrowPrevious.SetActive(m_index > 0);
		if (arrowNext) arrowNext.SetActive(m_index + visibleCells < count);
	}

	void OnPrevious() {
		if (m_index > 0) Shift(-1);
	}

	void OnNext() {
		if (arrowNext && arrowNext.activeSelf) Shift(1);
	}

	private void Shift(int cells) {
		m_index += cells;
		Vector3 offset = grid.arrangement == UIGrid.Arrangement.Horizontal
			? Vector3.left * grid.cellWidth * cells
			: Vector3.up * grid.cellHeight * cells;
		grid.transform.localPosition += offset;
		InitializeArrows();
	}
}
