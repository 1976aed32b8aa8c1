-- Warehouse base family DW_LC131_AP (Gestão de Pessoas): tables the portal reads, run inside the base.
CREATE TABLE [dbo].[GP_Dim_Empresa] (
    [id_empresa] INT NOT NULL,
    [UF] CHAR(2) NULL
);
