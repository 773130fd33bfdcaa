using System.Collections.Generic;
using System.Linq;

using LanteNor.Fem.Arrays;
using LanteNor.Fem.Gauss;
using LanteNor.Fem.Loads;
using LanteNor.Fem.Matrices;
using LanteNor.Fem.TimeIntegration;

namespace LanteNor.Fem.Elements
{
  /// <summary>
  /// A finite element: its nodes, its material and its Gauss points, over which it integrates
  /// its matrices and load vectors.
  /// </summary>
  internal abstract class Element : FemComponent
  {
    protected FEMList<Node> _nodeList;
    protected Material _material;
    protected int _numberOfGaussPoints;
    protected List<GaussPoint> _gaussPointList;
    protected DoubleMatrix _constitutiveMatrix;
    protected DoubleMatrix _massMatrix;
    protected DoubleMatrix _stiffnessMatrix;

    public Element(int n, Domain aDomain)
      : base(n, aDomain)
    {
    }

    public FEMList<Node> Nodes { get { return _nodeList; } }

    public Material Material { get { return _material; } }

    public int NumberOfGaussPoints { get { return _numberOfGaussPoints; } }

    /// <summary>
    /// Fills the Gauss point list.
    /// </summary>
    public abstract void ComputeGaussPoints();

    public abstract DoubleMatrix ComputeBmatrixAt(GaussPoint aGaussPoint);

    public abstract DoubleMatrix ComputeNmatrixAt(GaussPoint aGaussPoint);

    /// <summary>
    /// The volume that a Gauss point stands for, its weight included.
    /// </summary>
    public abstract double ComputeVolumeAround(GaussPoint aGaussPoint);

    public abstract DoubleMatrix ComputeConstitutiveMatrix();

    /// <summary>
    /// Consistent mass matrix, ∫ρNᵀN dV.
    /// </summary>
    public virtual DoubleMatrix ComputeMassMatrix()
    {
      _massMatrix = null;
      foreach (GaussPoint gp in _gaussPointList)
      {
        DoubleMatrix n = ComputeNmatrixAt(gp);
        DiagonalMatrix density = new DiagonalMatrix(n.NumberOfRows);
        for (int i = 0; i < n.NumberOfRows; i++)
        {
          density[i, i] = _material.Give('d');
        }

        _massMatrix = _massMatrix ?? new DoubleMatrix(n.NumberOfColumns, n.NumberOfColumns);
        _massMatrix.Add(density.RotatedWith(n), ComputeVolumeAround(gp));
      }

      return _massMatrix;
    }

    /// <summary>
    /// Strain B·u at a Gauss point, which keeps it.
    /// </summary>
    public virtual DoubleArray ComputeStrainVector(GaussPoint gp, TimeStep stepN)
    {
      DoubleArray epsi = ComputeBmatrixAt(gp).Multiply(ComputeVectorOf('d', stepN));
      gp.StrainVector = epsi;
      return epsi;
    }

    /// <summary>
    /// Stiffness matrix, ∫BᵀDB dV.
    /// </summary>
    protected virtual DoubleMatrix ComputeStiffnessMatrix()
    {
      DoubleMatrix d = ComputeConstitutiveMatrix();
      _stiffnessMatrix = null;
      foreach (GaussPoint gp in _gaussPointList)
      {
        DoubleMatrix b = ComputeBmatrixAt(gp);
        _stiffnessMatrix = _stiffnessMatrix ?? new DoubleMatrix(b.NumberOfColumns, b.NumberOfColumns);
        _stiffnessMatrix.Add(d.RotatedWith(b), ComputeVolumeAround(gp));
      }

      return _stiffnessMatrix;
    }

    /// <summary>
    /// The stiffness matrix that the domain assembles.
    /// </summary>
    public DoubleMatrix GiveStiffnessMatrix()
    {
      return ComputeStiffnessMatrix();
    }

    /// <summary>
    /// Body load vector ∫Nᵀb dV, with b the resulting body force; null when there is none.
    /// </summary>
    public virtual DoubleArray ComputeBodyLoadVectorAt(TimeStep stepN)
    {
      DoubleArray b = ComputeResultingBodyForceAt(stepN);
      if (b == null)
      {
        return null;
      }

      DoubleArray result = null;
      foreach (GaussPoint gp in _gaussPointList)
      {
        DoubleArray f = b.RotatedWith(ComputeNmatrixAt(gp), true).Scale(ComputeVolumeAround(gp));
        result = result ?? new DoubleArray(f.Count);
        for (int i = 0; i < f.Count; i++)
        {
          result[i] += f[i];
        }
      }

      return result;
    }

    /// <summary>
    /// Sum of the forces that the domain's body loads put on this element; null when there is
    /// none.
    /// </summary>
    public virtual DoubleArray ComputeResultingBodyForceAt(TimeStep stepN)
    {
      DoubleArray result = null;
      foreach (BodyLoad load in _domain.Loads.OfType<BodyLoad>())
      {
        DoubleArray force = load.ComputeForceOn(this, stepN);
        if (force != null)
        {
          result = result ?? new DoubleArray(force.Count);
          for (int i = 0; i < force.Count; i++)
          {
            result[i] += force[i];
          }
        }
      }

      return result;
    }

    /// <summary>
    /// The values that the nodes' dofs kept at their last update, in node order; each dof keeps
    /// one value, whatever the unknown u and the step.
    /// </summary>
    public DoubleArray ComputeVectorOf(char u, TimeStep stepN)
    {
      DoubleArray result = new DoubleArray();
      result.AddRange(_nodeList.SelectMany(node => node.Dofs).Select(dof => dof.Solution));
      return result;
    }

    /// <summary>
    /// The equation numbers of the nodes' dofs, in node order; 0 for a dof that is not solved.
    /// </summary>
    public int[] GiveLocationArray()
    {
      return _nodeList.SelectMany(node => node.Dofs).Select(dof => dof.EquationNumber).ToArray();
    }
  }
}
