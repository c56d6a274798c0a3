/*
 * Forwards the solver-area entry points to the kernel: linear and second-order deformation, eigen,
 * buckling and vibration analyses, nonlinear procedures and their per-step SolutionInfo records,
 * form finding, response queries, energy visitors and the iterative solver. Short resolvers such
 * as SD, SR and SM turn handles into kernel objects, and P wraps every object result in a new
 * handle. Constructors, assign/copy, visit, init and solve run inside Call, so a kernel exception
 * becomes the pending exception and a pointer result comes back as IntPtr.Zero. Getters and
 * queries are not wrapped, and their exceptions propagate directly. A Response is built from a
 * Deform (or copied from another Response), and each analysis object is released through its own
 * delete_ entry point.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MathNet.Numerics.LinearAlgebra;
using K = feb.kernel;

namespace feb {

// Entry points of the solver area: analyses (first and second order, eigen, buckling, vibration, nonlinear, form finding), response, energies, iterative solver.
partial class quadariaPINVOKE {
  /// <summary>
  /// Resolver shorthands, used throughout; each expects its handle to refer to exactly that kernel
  /// type, or a subclass of it.
  /// </summary>
  static K.Deform SD(HandleRef h) { return O<K.Deform>(h); }
  static K.Response SR(HandleRef h) { return O<K.Response>(h); }
  static K.Model SM(HandleRef h) { return O<K.Model>(h); }

  // Deform
  public static void delete_Deform(HandleRef h) { Free(h); }
  /// <summary>
  /// On an exception the Call wrapper stores it as pending and returns default(IntPtr), so the
  /// proxy sees IntPtr.Zero and must check for the pending exception.
  /// </summary>
  public static IntPtr new_Deform__SWIG_1(HandleRef m) { return Call(() => P(new K.Deform(SM(m)))); }
  public static IntPtr new_Deform__SWIG_2(HandleRef m, HandleRef mapper) { return Call(() => P(new K.Deform(SM(m)))); }
  public static IntPtr new_Deform__SWIG_3(HandleRef o) { return Call(() => P(SD(o).clone())); }
  /// <summary>
  /// Copies o's state into the existing object and returns h's own pointer rather than a new
  /// handle, so the caller keeps the same object; on failure the result is IntPtr.Zero.
  /// </summary>
  public static IntPtr Deform_assign(HandleRef h, HandleRef o) { return Call(() => { SD(h).copy(SD(o)); return h.Handle; }); }
  /// <summary>
  /// The clone gets a new handle of its own, which needs its own delete_Deform call.
  /// </summary>
  public static IntPtr Deform_clone__SWIG_0(HandleRef h, HandleRef map) { return P(SD(h).clone()); }
  public static IntPtr Deform_clone__SWIG_1(HandleRef h) { return P(SD(h).clone()); }
  public static void Deform_copy(HandleRef h, HandleRef o) { Call(() => SD(h).copy(SD(o))); }
  public static IntPtr Deform_model(HandleRef h) { return P(SD(h).model); }
  /// <summary>
  /// The int status from analyze is passed back unchanged.
  /// </summary>
  public static int Deform_analyze(HandleRef h) { return SD(h).analyze(); }
  public static double Deform_compliance(HandleRef h, int lc) { return SD(h).compliance(lc); }
  public static double Deform_deadWeight(HandleRef h, int lc) { return SD(h).deadWeight(lc); }
  public static void Deform_touch(HandleRef h) { SD(h).touch(); }
  public static int Deform_stiffness_numequ(HandleRef h) { return SD(h).stiffness_numequ(); }
  public static int Deform_nKinematicModes(HandleRef h) { return SD(h).nKinematicModes(); }
  /// <summary>
  /// Stores the LinearSystemSolver object that s refers to, so the Deform and the handle refer to
  /// the same solver object.
  /// </summary>
  public static void Deform_setSolver(HandleRef h, HandleRef s) { SD(h).solver = O<K.LinearSystemSolver>(s); }

  // DeformThII
  public static IntPtr DeformThII_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_DeformThII(HandleRef h) { Free(h); }
  /// <summary>
  /// Passes the load case, relative tolerance, iteration limit and nii_lt0 flag straight to the
  /// kernel; SWIG_1 leaves them to the kernel's own constructor.
  /// </summary>
  public static IntPtr new_DeformThII__SWIG_0(HandleRef m, int lc, double rtol, int max_iter, bool nii_lt0) { return Call(() => P(new K.DeformThII(SM(m), lc, rtol, max_iter, nii_lt0))); }
  public static IntPtr new_DeformThII__SWIG_1(HandleRef m) { return Call(() => P(new K.DeformThII(SM(m)))); }
  public static bool DeformThII_converged(HandleRef h) { return O<K.DeformThII>(h).converged(); }
  public static double DeformThII_equiError(HandleRef h) { return O<K.DeformThII>(h).equiError(); }
  public static int DeformThII_nNegEigenvalues(HandleRef h) { return O<K.DeformThII>(h).nNegEigenvalues(); }

  // Eigenform, Buckling, NaturalVibe
  public static IntPtr Eigenform_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Eigenform(HandleRef h) { Free(h); }
  public static IntPtr new_Eigenform(HandleRef m, int from, int to, int max_iter, double eps, int sign, double fac) { return Call(() => P(new K.Eigenform(SM(m), from, to, max_iter, eps, sign, fac))); }
  /// <summary>
  /// Copies the eigenvalues into a new List, so the returned handle refers to a list that belongs
  /// to the caller; Buckling_loadFactors does the same.
  /// </summary>
  public static IntPtr Eigenform_eigenvalues(HandleRef h) { return P(new List<double>(O<K.Eigenform>(h).eigenvalues())); }
  public static IntPtr Buckling_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Buckling(HandleRef h) { Free(h); }
  public static IntPtr new_Buckling(HandleRef m, int from, int to, int max_iter, double eps, int sign, double fac) { return Call(() => P(new K.Buckling(SM(m), from, to, max_iter, eps, sign, fac))); }
  public static IntPtr Buckling_loadFactors(HandleRef h) { return P(new List<double>(O<K.Buckling>(h).loadFactors())); }
  static K.NaturalVibe SNV(HandleRef h) { return O<K.NaturalVibe>(h); }
  public static IntPtr NaturalVibe_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_NaturalVibe(HandleRef h) { Free(h); }
  public static IntPtr new_NaturalVibe(HandleRef m, int from, int to, int max_iter, double eps, int sign, double fac) { return Call(() => P(new K.NaturalVibe(SM(m), from, to, max_iter, eps, sign, fac))); }
  /// <summary>
  /// Sets the scaling field directly, with no range check on s.
  /// </summary>
  public static void NaturalVibe_setResultScaling(HandleRef h, int s) { SNV(h).scaling = s; }
  /// <summary>
  /// Copies the caller's list, so later changes to the list behind r do not reach R.
  /// </summary>
  public static void NaturalVibe_set_R(HandleRef h, HandleRef r) { SNV(h).R = new List<double>(O<List<double>>(r)); }
  public static IntPtr NaturalVibe_naturalFrequencies(HandleRef h) { return P(SNV(h).naturalFrequencies()); }
  public static IntPtr NaturalVibe_modalMass(HandleRef h) { return P(SNV(h).modalMass()); }
  public static IntPtr NaturalVibe_partCoeff(HandleRef h) { return P(SNV(h).partCoeff()); }
  public static IntPtr NaturalVibe_partCoeff_R(HandleRef h) { return P(SNV(h).partCoeff_R()); }
  public static IntPtr NaturalVibe_nodalLumpedTranslationalMass(HandleRef h) { return P(SNV(h).nodalLumpedTranslationalMass()); }

  // Nonlinear analyses, form finding, solution records
  public static IntPtr DeformBisec_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_DeformBisec(HandleRef h) { Free(h); }
  /// <summary>
  /// Arguments pass through in order, so a caller must match this exact positional order: steps,
  /// equilibrium tolerance and iterations, increments, then limit tolerance and iterations.
  /// </summary>
  public static IntPtr new_DeformBisec(HandleRef m, int n_load_steps, double equi_tol, int max_equi_iter, int n_load_inc, double limit_tol, int max_limit_iter) { return Call(() => P(new K.DeformBisec(SM(m), n_load_steps, equi_tol, max_equi_iter, n_load_inc, limit_tol, max_limit_iter))); }
  public static IntPtr ArcLength_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_ArcLength(HandleRef h) { Free(h); }
  public static IntPtr new_ArcLength(HandleRef m, int n_load_steps, double equi_tol, int max_equi_iter, int target_equi_iter, int max_load_inc, double init_loadfac, bool disp_ctrl) { return Call(() => P(new K.ArcLength(SM(m), n_load_steps, equi_tol, max_equi_iter, target_equi_iter, max_load_inc, init_loadfac, disp_ctrl))); }
  public static IntPtr DynamicRelax_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_DynamicRelax(HandleRef h) { Free(h); }
  /// <summary>
  /// DynamicRelax orders its arguments differently from DeformBisec, with increments before the
  /// equilibrium limits and each iteration count before its tolerance, so callers must not reuse
  /// the DeformBisec order.
  /// </summary>
  public static IntPtr new_DynamicRelax(HandleRef m, int n_load_steps, int n_load_inc, int max_equi_iter, double equi_tol, int max_limit_iter, double limit_tol, bool use_cons_tang, double alpha_l, double c_rel, bool adapt_step) { return Call(() => P(new K.DynamicRelax(SM(m), n_load_steps, n_load_inc, max_equi_iter, equi_tol, max_limit_iter, limit_tol, use_cons_tang, alpha_l, c_rel, adapt_step))); }
  /// <summary>
  /// Copies the kernel's record list into a new List; each element is a SolutionInfo read through
  /// the getters below.
  /// </summary>
  public static IntPtr NonlinDeform_solutionInfo(HandleRef h) { return P(new List<K.SolutionInfo>(O<K.NonlinDeform>(h).solutionInfo())); }
  public static void delete_SolutionInfo(HandleRef h) { Free(h); }
  static K.SolutionInfo SSI(HandleRef h) { return O<K.SolutionInfo>(h); }
  public static double SolutionInfo_load_fac_get(HandleRef h) { return SSI(h).load_fac; }
  public static int SolutionInfo_load_step_ind_get(HandleRef h) { return SSI(h).load_step_ind; }
  public static int SolutionInfo_n_iter_get(HandleRef h) { return SSI(h).n_iter; }
  public static double SolutionInfo_disp_err_rel_get(HandleRef h) { return SSI(h).disp_err_rel; }
  public static double SolutionInfo_force_err_rel_get(HandleRef h) { return SSI(h).force_err_rel; }
  public static double SolutionInfo_overall_err_get(HandleRef h) { return SSI(h).overall_err; }
  public static void delete_FormFinder(HandleRef h) { Free(h); }
  public static IntPtr new_FormFinder(HandleRef m, int n) { return Call(() => P(new K.FormFinder(SM(m), n))); }
  /// <summary>
  /// findForm runs inside Call, so a failure leaves IntPtr.Zero and a pending exception.
  /// </summary>
  public static IntPtr FormFinder_findForm(HandleRef h) { return Call(() => P(O<K.FormFinder>(h).findForm())); }
  public static double FormFinder_maxTotDeflection(HandleRef h) { return O<K.FormFinder>(h).maxTotDeflection(); }
  public static double FormFinder_targetDeflection(HandleRef h, double t) { return O<K.FormFinder>(h).targetDeflection(t); }
  /// <summary>
  /// Passes the model, index and coordinates to the kernel's transformToGlobal and wraps the
  /// returned object in a new handle.
  /// </summary>
  public static IntPtr FormFinder_transformToGlobal(HandleRef h, HandleRef m, int ind, double x, double y, double z) { return Call(() => P(O<K.FormFinder>(h).transformToGlobal(SM(m), ind, x, y, z))); }

  // Response
  public static void delete_Response(HandleRef h) { Free(h); }
  /// <summary>
  /// Builds a response from a Deform; SWIG_2 builds one from another Response instead.
  /// </summary>
  public static IntPtr new_Response__SWIG_1(HandleRef d) { return Call(() => P(new K.Response(SD(d)))); }
  public static IntPtr new_Response__SWIG_2(HandleRef o) { return Call(() => P(new K.Response(SR(o)))); }
  /// <summary>
  /// Like Deform_assign, this copies in place and returns h's existing pointer.
  /// </summary>
  public static IntPtr Response_assign(HandleRef h, HandleRef o) { return Call(() => { SR(h).copy(SR(o)); return h.Handle; }); }
  public static IntPtr Response_clone__SWIG_0(HandleRef h, HandleRef map) { return P(SR(h).clone()); }
  public static IntPtr Response_clone__SWIG_1(HandleRef h) { return P(SR(h).clone()); }
  public static void Response_copy(HandleRef h, HandleRef o) { Call(() => SR(h).copy(SR(o))); }
  /// <summary>
  /// Returns a handle to the response's a field, not a copy of it.
  /// </summary>
  public static IntPtr Response_analysis(HandleRef h) { return P(SR(h).a); }
  public static IntPtr Response_model(HandleRef h) { return P(SR(h).model()); }
  public static void Response_setDisplacementProjector(HandleRef h, HandleRef p) { SR(h).proj = O<K.Vec3dProjector>(p); }
  /// <summary>
  /// The overload without lc and the one with lc call different kernel overloads; the same pairing
  /// holds for maxDisplacement.
  /// </summary>
  public static double Response_maxNodalDisplacement__SWIG_0(HandleRef h) { return SR(h).maxNodalDisplacement(); }
  public static double Response_maxNodalDisplacement__SWIG_1(HandleRef h, int lc) { return SR(h).maxNodalDisplacement(lc); }
  public static double Response_maxDisplacement__SWIG_0(HandleRef h) { return SR(h).maxDisplacement(); }
  public static double Response_maxDisplacement__SWIG_1(HandleRef h, int lc) { return SR(h).maxDisplacement(lc); }
  public static double Response_deadWeight(HandleRef h, int lc) { return SR(h).deadWeight(lc); }
  /// <summary>
  /// Both update calls return the kernel's int result unchanged.
  /// </summary>
  public static int Response_updateMemberForces(HandleRef h) { return SR(h).updateMemberForces(); }
  public static int Response_updateNodalDisplacements(HandleRef h) { return SR(h).updateNodalDisplacements(); }
  public static void Response_touch(HandleRef h) { SR(h).touch(); }

  // EnergyVisitor, EnergyNumericIntegrationVisitor
  static K.EnergyVisitor SEV(HandleRef h) { return O<K.EnergyVisitor>(h); }
  public static void delete_EnergyVisitor(HandleRef h) { Free(h); }
  /// <summary>
  /// The visitor is built for a model, a ModelState and a load case; energy values are read from it
  /// after EnergyVisitor_visit.
  /// </summary>
  public static IntPtr new_EnergyVisitor(HandleRef m, HandleRef s, int lc) { return Call(() => P(new K.EnergyVisitor(SM(m), O<K.ModelState>(s), lc))); }
  public static void EnergyVisitor_visit(HandleRef h, HandleRef m) { Call(() => SEV(h).visit(SM(m))); }
  public static double EnergyVisitor_elasticEnergy(HandleRef h) { return SEV(h).elasticEnergy(); }
  public static double EnergyVisitor_axialEnergy(HandleRef h, int i) { return SEV(h).axialEnergy(i); }
  public static double EnergyVisitor_bendingEnergy(HandleRef h, int i) { return SEV(h).bendingEnergy(i); }
  public static IntPtr EnergyNumericIntegrationVisitor_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_EnergyNumericIntegrationVisitor(HandleRef h) { Free(h); }
  /// <summary>
  /// Differs from new_EnergyVisitor only by the extra int n passed to the kernel constructor.
  /// </summary>
  public static IntPtr new_EnergyNumericIntegrationVisitor(HandleRef m, int n, HandleRef s, int lc) { return Call(() => P(new K.EnergyNumericIntegrationVisitor(SM(m), n, O<K.ModelState>(s), lc))); }

  // IterativeSolver_RCIISS: MatSparse::MatSymCSR is a kernel MatSymCSR, MatReal a MathNet Matrix<double>, VecReal and double* a double[]
  static K.IterativeSolver_RCIISS SIS(HandleRef h) { return O<K.IterativeSolver_RCIISS>(h); }
  static Matrix<double> SMR(HandleRef h) { return O<Matrix<double>>(h); }
  public static IntPtr IterativeSolver_RCIISS_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_IterativeSolver_RCIISS(HandleRef h) { Free(h); }
  /// <summary>
  /// The three constructors pass both limits, only max_iter, or nothing, so any missing values come
  /// from the kernel constructor.
  /// </summary>
  public static IntPtr new_IterativeSolver_RCIISS__SWIG_0(int max_iter, double rel_tol) { return P(new K.IterativeSolver_RCIISS(max_iter, rel_tol)); }
  public static IntPtr new_IterativeSolver_RCIISS__SWIG_1(int max_iter) { return P(new K.IterativeSolver_RCIISS(max_iter)); }
  public static IntPtr new_IterativeSolver_RCIISS__SWIG_2() { return P(new K.IterativeSolver_RCIISS()); }
  public static IntPtr IterativeSolver_RCIISS_clone(HandleRef h) { return P(SIS(h).clone()); }
  public static void IterativeSolver_RCIISS_init(HandleRef h, HandleRef a) { Call(() => SIS(h).init(O<K.MatSymCSR>(a))); }
  public static bool IterativeSolver_RCIISS_initialized(HandleRef h) { return SIS(h).initialized(); }
  /// <summary>
  /// This overload runs init with a before every solve; SWIG_1 and SWIG_2 use whatever matrix an
  /// earlier init gave.
  /// </summary>
  public static void IterativeSolver_RCIISS_solve__SWIG_0(HandleRef h, HandleRef a, HandleRef b, HandleRef x) { Call(() => { SIS(h).init(O<K.MatSymCSR>(a)); SIS(h).solve(SMR(b), SMR(x)); }); }
  public static void IterativeSolver_RCIISS_solve__SWIG_1(HandleRef h, HandleRef b, HandleRef x) { Call(() => SIS(h).solve(SMR(b), SMR(x))); }
  /// <summary>
  /// Passes the same matrix as right-hand side and solution, so the result goes back into b.
  /// </summary>
  public static void IterativeSolver_RCIISS_solve__SWIG_2(HandleRef h, HandleRef b) { Call(() => SIS(h).solve(SMR(b), SMR(b))); }
  public static void IterativeSolver_RCIISS_solve__SWIG_3(HandleRef h, HandleRef b) { Call(() => SIS(h).solve(O<double[]>(b))); }
  /// <summary>
  /// Passes nrhs with flat double[] arrays for b and x; how the columns are laid out in them is up
  /// to the kernel.
  /// </summary>
  public static void IterativeSolver_RCIISS_solve__SWIG_4(HandleRef h, int nrhs, HandleRef b, HandleRef x) { Call(() => SIS(h).solve(nrhs, O<double[]>(b), O<double[]>(x))); }
  public static int IterativeSolver_RCIISS_nNegEigenvalues(HandleRef h) { return SIS(h).nNegEigenvalues(); }
  public static int IterativeSolver_RCIISS_nKinematicModes(HandleRef h) { return SIS(h).nKinematicModes(); }
}
}
