/*
 * Caches each child renderer's original materials in Awake and builds gray Diffuse replacements.
 * SetLocked can then paint every mesh one tinted color, and SetUnlocked can restore the originals.
 * Mesh renderers whose name contains "shadow" keep their own material when locked. Awake must run
 * before either setter, because both read the arrays it fills.
 */
using UnityEngine;

/// <summary>Sets materials on model on locked and unlocked states.</summary>
public class VehicleLocker : MonoBehaviour {

	MeshRenderer[] renderers;
	Material[] unlockedMaterials;
	/// <summary>
	/// These are the full per-renderer material arrays, so multi-material meshes get every slot
	/// back on unlock.
	/// </summary>
	Material[][] unlockedMaterialSets;
	Material[] lockedMaterials;

	SkinnedMeshRenderer[] skinnedRenderers;
	Material[] unlockedSkinnedMaterials;
	Material[] lockedSkinnedMaterials;

	void Awake() {
		renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		unlockedMaterials = new Material[renderers.Length];
		unlockedMaterialSets = new Material[renderers.Length][];
		lockedMaterials = new Material[renderers.Length];

		for (int i = 0; i < renderers.Length; i++) {
			unlockedMaterials[i] = renderers[i].sharedMaterial;
			unlockedMaterialSets[i] = renderers[i].sharedMaterials;

			if (renderers[i].name.ToLower().Contains("shadow") == false) {
				// Each renderer gets a new material, so tinting one never changes another or a
				// shared asset.
				lockedMaterials[i] = new Material(Shader.Find("Diffuse"));
				lockedMaterials[i].color = Color.gray;
			} else {
				/// don't change the shadow material
				lockedMaterials[i] = renderers[i].sharedMaterial;
			}	
		}

		skinnedRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		unlockedSkinnedMaterials = new Material[skinnedRenderers.Length];
		lockedSkinnedMaterials = new Material[skinnedRenderers.Length];

		for (int i = 0; i < skinnedRenderers.Length; i++) {
			unlockedSkinnedMaterials[i] = skinnedRenderers[i].sharedMaterial;

			lockedSkinnedMaterials[i] = new Material(Shader.Find("Diffuse"));
			lockedSkinnedMaterials[i].color = Color.gray;
		}
	}

	/// <summary>Set the material in locked and overrides the original material color.</summary>
	public void SetLocked(Color color) {

		for (int i = 0; i < renderers.Length; i++) {
			// Skips renderers destroyed since Awake.
			if (!renderers[i]){
				continue;
			}
			// Shadow renderers reuse their original material, so it is not tinted.
			if (lockedMaterials[i] != unlockedMaterials[i]) lockedMaterials[i].color = color;
			Material[] mats = renderers[i].sharedMaterials;
			for (int j = 0; j < mats.Length; j++)
			{
				// Every slot gets the same locked material, so the whole mesh shows one color.
				mats[j] = lockedMaterials[i];
			}

			renderers[i].sharedMaterials = mats;
		}

		for (int i = 0; i < skinnedRenderers.Length; i++) {
			if (!skinnedRenderers[i]){
				continue;
			}
			lockedSkinnedMaterials[i].color = color;
			skinnedRenderers[i].sharedMaterial = lockedSkinnedMaterials[i];
		}
	}

	/// <summary>Restore original materials for unlocked.</summary>
	public void SetUnlocked() {
		for (int i = 0; i < renderers.Length; i++) {
			if (!renderers[i]){
				continue;
			}
			// Puts back the cached arrays rather than the edited copies.
			renderers[i].sharedMaterials = unlockedMaterialSets[i];
		}

		for (int i = 0; i < skinnedRenderers.Length; i++) {
			if (!skinnedRenderers[i]){
				continue;
			}
			// Only the single cached sharedMaterial is restored for skinned renderers.
			skinnedRenderers[i].sharedMaterial = unlockedSkinnedMaterials[i];
		}
	}
}
