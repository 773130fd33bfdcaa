using System;

using LanteNor.Fem.Arrays;
using LanteNor.Fem.Gauss;
using LanteNor.Fem.Matrices;
using LanteNor.Fem.TimeIntegration;

namespace LanteNor.Fem.Elements
{
  /// <summary>
  /// A truss in 2D
  /// </summary>
  internal class Truss2D : Element
  {
    /// <summary>
    /// Set by RotationMatrix getter
    /// </summary>
    private DoubleMatrix _rotationMatrix;

    /// <summary>
    /// Set by Length getter
    /// </summary>
    private double _length = double.NaN;

    /// <summary>
    /// Set by Pitch getter
    /// </summary>
    private double _pitch = double.NaN;

    /// <summary>
    /// Initializes a new instance of the Truss2D class.
    /// </summary>
    /// <param name="n">Number in the vector element of the domain</param>
    /// <param name="aDomain">The truss's domain</param>
    public Truss2D(int n, Domain aDomain)
        : base(n, aDomain)
    {
      ComputeGaussPoints();
    }

    /// <summary>
    /// Length of the truss
    /// </summary>
    public double Length
    {
      get
      {
        // NaN marks a length not yet computed; the value is cached, so moving a node later leaves
        // it stale.
        if (double.IsNaN(_length))
        {
          Node n1 = _nodeList[0];
          Node n2 = _nodeList[1];
          double dx = n2.Coordinates[0] - n1.Coordinates[0];
          double dy = n2.Coordinates[1] - n1.Coordinates[1];

          // For example, nodes (0,0) and (3,4) give a length of 5.
          _length = Math.Sqrt(dx * dx + dy * dy);
        }

        return _length;
      }
    }

    /// <summary>
    /// Pitch is in radian
    /// </summary>
    public double Pitch
    {
      get
      {
        if (double.IsNaN(_pitch))
        {
          Node n1 = _nodeList[0];
          Node n2 = _nodeList[1];
          double xn1 = n1.Coordinates[0];
          double xn2 = n2.Coordinates[0];
          double yn1 = n1.Coordinates[1];
          double yn2 = n2.Coordinates[1];
          // Atan2 keeps the quadrant; for example dx=-1, dy=0 gives π, not 0.
          _pitch = Math.Atan2(yn2 - yn1, xn2 - xn1);
        }

        return _pitch;
      }
    }

    /// <summary>
    /// Get the rotation matrix, the matrix is made orthogonal
    /// </summary>
    public DoubleMatrix RotationMatrix
    {
      get
      {
        if (_rotationMatrix == null)
        {
          double s = Math.Sin(Pitch);
          // Reading _pitch directly is valid only because the Pitch getter on the line above has
          // already filled it.
          double c = Math.Cos(_pitch);

          // Block-diagonal form: the same 2x2 rotation is applied to each end node's (x,y) dof
          // pair.
          _rotationMatrix = new DoubleMatrix(4, 4);
          _rotationMatrix[0, 0] = c;
          _rotationMatrix[0, 1] = s;
          _rotationMatrix[1, 0] = -s;
          _rotationMatrix[1, 1] = c;
          _rotationMatrix[2, 2] = c;
          _rotationMatrix[2, 3] = s;
          _rotationMatrix[3, 2] = -s;
          _rotationMatrix[3, 3] = c;
        }

        return _rotationMatrix;
      }
    }

    /// <summary>
    /// Compute B matrix at gauss point
    /// </summary>
    /// <param name="aGaussPoint">Point of integration</param>
    /// <returns>B matrix in domain of definition</returns>
    public override DoubleMatrix ComputeBmatrixAt(GaussPoint aGaussPoint)
    {
      // used in B matrix
      double l1 = 1 / Length;

      // matrix must have 1 row by 4 columns
      DoubleMatrix result = new DoubleMatrix(1, 4);

      // first row
      result[0, 0] = -l1;
      // Transverse local dofs give no axial strain, so their entries stay zero.
      result[0, 1] = 0.0;
      result[0, 2] = l1;
      result[0, 3] = 0.0;

      return result;
    }

    /// <summary>
    /// Compute body load vector at time step
    /// </summary>
    /// <param name="stepN">Time step to use</param>
    /// <returns>see summary!</returns>
    public override DoubleArray ComputeBodyLoadVectorAt(TimeStep stepN)
    {
      DoubleArray V = base.ComputeBodyLoadVectorAt(stepN);
      if (V != null)
      {
        // The body load is turned into local axes with the rotation matrix.
        return V.RotatedWith(RotationMatrix, true);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Compute Constitutive matrix of element
    /// </summary>
    /// <returns>Constitutive matrix in the element space of definition</returns>
    public override DoubleMatrix ComputeConstitutiveMatrix()
    {
      Material aMaterial = Material;
      double youngModulus = aMaterial.Give('E');
      double crossArea = aMaterial.Give('A');

      // EA combines the modulus and the cross-section area held by the material.
      _constitutiveMatrix = new DoubleMatrix(1, 1);
      _constitutiveMatrix[0, 0] = youngModulus * crossArea;

      return _constitutiveMatrix;
    }

    /// <summary>
    /// Prepare gauss points
    /// </summary>
    public override void ComputeGaussPoints()
    {
      _numberOfGaussPoints = 1;
      _gaussPointList = new System.Collections.Generic.List<GaussPoint>(_numberOfGaussPoints);

      for (int i = 0; i < _numberOfGaussPoints; i++)
      {
        _gaussPointList.Add(null);
      }

      DoubleArray V = new DoubleArray(1);
      V[0] = 0;
      // A single point at the natural coordinate 0 with weight 2 integrates over [-1,1] exactly
      // for the constant B.
      _gaussPointList[0] = new GaussPoint(this, 1, V, 2);
    }

    /// <summary>
    /// Compute mass matrix of element
    /// </summary>
    /// <returns>Mass matrix of element in element space of definition</returns>
    public override DoubleMatrix ComputeMassMatrix()
    {
      Material aMat = Material;
      // Lumped mass: half the bar mass ρ·A·L sits at each node, on both dof directions.
      double hm = (aMat.Give('d') * aMat.Give('A') * Length) / 2;
      _massMatrix = new DiagonalMatrix(4);
      _massMatrix[0, 0] = hm;
      _massMatrix[1, 1] = hm;
      _massMatrix[2, 2] = hm;
      _massMatrix[3, 3] = hm;

      return _massMatrix;
    }

    /// <summary>
    /// Compute matrix N at a gauss point
    /// </summary>
    /// <param name="aGaussPoint">integration point of compute</param>
    /// <returns>N matrix in the element space of definition</returns>
    public override DoubleMatrix ComputeNmatrixAt(GaussPoint aGaussPoint)
    {
      double aLocal0 = aGaussPoint.Coordinates[0];
      // Linear shape functions: at ξ=-1 node 1 gets weight 1, and at ξ=0 each node gets 0.5.
      double shape1 = (1 - aLocal0) * 0.5;
      double shape2 = (1 + aLocal0) * 0.5;

      // 2 row 4 column
      DoubleMatrix result = new DoubleMatrix(2, 4);
      result[0, 0] = shape1;
      result[0, 2] = shape2;
      result[1, 1] = shape1;
      result[1, 3] = shape2;

      return result;
    }

    /// <summary>
    /// Compute resulting body force at time step
    /// </summary>
    /// <param name="stepN">Time step to use</param>
    /// <returns>Resulting body load of the element</returns>
    public override DoubleArray ComputeResultingBodyForceAt(TimeStep stepN)
    {
      DoubleArray V = base.ComputeResultingBodyForceAt(stepN);
      if (V != null)
      {
        DoubleMatrix aMatR = RotationMatrix;
        // The first row of R is (cos, sin); these lines project the force into local axes by hand.
        double ux = aMatR[0, 0], uy = aMatR[0, 1];
        double f0 = V[0], f1 = V[1];
        V[0] = ux * f0 + uy * f1;
        V[1] = -uy * f0 + ux * f1;
        double A = Material.Give('A');

        // The per-area body force is scaled by A to get a force per length.
        return V.Scale(A);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Compute stiffness matrix of the element
    /// </summary>
    /// <returns>Stiffness of element in element space of definition (rotation)</returns>
    protected override DoubleMatrix ComputeStiffnessMatrix()
    {
      Material aMat = Material;
      // Axial stiffness EA/L is placed in local coordinates and then rotated to global ones.
      double s0 = (aMat.Give('E') * aMat.Give('A')) / Length;

      _stiffnessMatrix = new DoubleMatrix(4, 4);
      _stiffnessMatrix[0, 0] = s0;
      _stiffnessMatrix[0, 2] = -s0;
      _stiffnessMatrix[2, 0] = -s0;
      _stiffnessMatrix[2, 2] = s0;

      return _stiffnessMatrix.RotatedWith(RotationMatrix);
    }

    /// <summary>
    /// Compute strain vector at a gauss point
    /// </summary>
    /// <param name="gp">The gauss points</param>
    /// <param name="stepN">The n time step</param>
    /// <returns>The strain vector</returns>
    public override DoubleArray ComputeStrainVector(GaussPoint gp, TimeStep stepN)
    {
      DoubleMatrix bMatrix = ComputeBmatrixAt(gp); // matrix 1x4
      DoubleArray global = ComputeVectorOf('d', stepN);
      DoubleMatrix rotationMatrix = RotationMatrix;
      // Global displacements go to local axes before B is applied, because B is written in local
      // axes.
      DoubleArray local = global.RotatedWith(rotationMatrix, false);
      DoubleArray epsi = bMatrix.Multiply(local);

      gp.StrainVector = epsi;
      return epsi;
    }

    /// <summary>
    /// Compute VolumeAround a gauss point
    /// </summary>
    /// <param name="aGaussPoint">The point</param>
    /// <returns>Volume found as a double</returns>
    public override double ComputeVolumeAround(GaussPoint aGaussPoint)
    {
      // With a single weight-2 point over [-1,1], Length alone gives the integral without a
      // Jacobian factor of L/2.
      return Length;
    }
  }
}
