/*
 * Sets up a three-node triangular plate element with three Gauss points, either bare on a domain
 * or with its material and three nodes taken from a torsion domain.
 */
using LanteNor.Fem.Arrays;
using LanteNor.Fem.Interpolation;

namespace LanteNor.Fem.Elements
{
	// This is the 3-node triangular element for plate theory.
	//	It uses the Saint-Venant approximation to account for shear deformations.

	internal class PlateStVenant3N : PlateStVenant
	{
		//----- constructors -----
		//------------------------
		public PlateStVenant3N(int n, Domain aDomain) : base(n, aDomain)
		{
			_elementType = IsoElement.ElementType.Tri;
			_numberOfGaussPoints = 3;
			_interpol = Interpol.GetInstance(this);
			ComputeGaussPoints();
		}
		public PlateStVenant3N(int n, DomainTorsion aDomain,
			int iMaterialNumber, int node1, int node2, int node3) : base(n, aDomain)
		{
			_elementType = ElementType.Tri;  // ElementType is defined in IsoElement
			// Material and node numbers are 1-based, so 1 is subtracted before indexing the domain
			// lists.
			_material = aDomain.Materials[iMaterialNumber - 1];
			_nodeList = new FEMList<Node>(3);
			_nodeList[0] = aDomain.Nodes[node1 - 1];
			_nodeList[1] = aDomain.Nodes[node2 - 1];
			_nodeList[2] = aDomain.Nodes[node3 - 1];
			_numberOfGaussPoints = 3;  // 3 for PlateStVenant3N
			// The type and nodes are assigned before the element is passed to
			// Interpol.GetInstance.
			_interpol = Interpol.GetInstance(this);
			ComputeGaussPoints();
		}
	}
}
