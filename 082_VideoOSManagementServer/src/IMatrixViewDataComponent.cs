/*
 * Disposable create, read, update and delete contract for MatrixViewData records keyed by string
 * id. Create and update both take the full record, and the list call returns an IEnumerable.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    internal interface IMatrixViewDataComponent : IDisposable
    {
        IEnumerable<MatrixViewData> QueryMatrixViews();

        MatrixViewData QueryMatrix(string id);

        void UpdateMatrix(MatrixViewData matrix);

        void CreateMatrix(MatrixViewData matrix);

        void DeleteMatrix(string id);
    }
}
